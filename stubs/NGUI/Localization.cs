// Stand-in for the NGUI asset's Localization: the texts of the current language, loaded from Resources, by key.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <see cref="instance"/> is made on first use, as a component on a hidden GameObject that is kept
/// across scene loads, so it is never null. Setting <see cref="currentLanguage"/> loads the
/// TextAsset "Localization/&lt;name&gt;" (one "key = value" a line, split at the first " = ", a
/// literal \n in a value for a line break) and localizes every active UILocalize again. Until a
/// language is set, <see cref="startingLanguage"/> is loaded on first use.
/// </summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public string startingLanguage = "English";

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("Localization");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance != null && mInstance != this)
		{
			Destroy(this);
			return;
		}
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	public string currentLanguage
	{
		get
		{
			if (mLanguage == null) Load(startingLanguage);
			return mLanguage;
		}
		set
		{
			if (string.IsNullOrEmpty(value) || value == mLanguage) return;
			Load(value);
			foreach (Object o in FindObjectsOfType(typeof(UILocalize)))
			{
				UILocalize loc = (UILocalize)o;
				if (loc.enabled) loc.OnLocalize(this);
			}
		}
	}

	/// <summary>The text of the key in the current language, or the key itself when there is none.</summary>
	public string Get(string key)
	{
		if (mLanguage == null) Load(startingLanguage);
		string value;
		if (key != null && mDictionary.TryGetValue(key, out value)) return value;
		return key;
	}

	void Load(string language)
	{
		mLanguage = language;
		mDictionary = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization/" + language, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("Localization: no text asset 'Localization/" + language + "'; keys stand for their texts.");
			return;
		}
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r').TrimStart('\uFEFF');
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("//")) continue;
			int at = line.IndexOf(" = ");
			int skip = 3;
			if (at < 0)
			{
				at = line.IndexOf('=');
				skip = 1;
			}
			if (at < 0) continue;
			string key = line.Substring(0, at).Trim();
			if (key.Length == 0) continue;
			mDictionary[key] = line.Substring(at + skip).Replace("\\n", "\n");
		}
	}
}
