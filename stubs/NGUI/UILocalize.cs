// Stand-in for the NGUI asset's UILocalize: puts the text of its key into the label (or sprite, or input) on its object.
using UnityEngine;

/// <summary>
/// Localizes when it is enabled or started if its language is not the current one yet, whenever
/// <see cref="Localize"/> is called, and when Localization changes language. Text a script puts in
/// the label afterwards stays until one of those happens.
/// </summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	// The language last localized into.
	string mLanguage;

	internal override void ResetClone()
	{
		base.ResetClone();
		mLanguage = null;
	}

	void OnEnable()
	{
		if (mLanguage != Localization.instance.currentLanguage) Localize();
	}

	void Start()
	{
		if (mLanguage != Localization.instance.currentLanguage) Localize();
	}

	internal void OnLocalize(Localization loc)
	{
		if (mLanguage != loc.currentLanguage) Localize();
	}

	/// <summary>
	/// Sets the text of <see cref="key"/>: as the default text of a UIInput on this object, else the
	/// text of its UILabel, else the sprite name of its UISprite. An empty key changes nothing.
	/// </summary>
	public void Localize()
	{
		if (string.IsNullOrEmpty(key)) return;
		Localization loc = Localization.instance;
		string value = loc.Get(key);
		mLanguage = loc.currentLanguage;

		UIInput input = GetComponent<UIInput>();
		if (input != null) { input.defaultText = value; return; }
		UILabel label = GetComponent<UILabel>();
		if (label != null) { label.text = value; return; }
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) sprite.spriteName = value;
	}
}
