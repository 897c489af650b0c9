// Stand-in for the NGUI asset's UIAtlas: a list of named sprite rectangles, with an optional replacement atlas.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An atlas with a replacement hands every request on to it (and on down the chain).</summary>
public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		/// <summary>The sprite's rectangle in the atlas texture, in pixels.</summary>
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		/// <summary>The inner (slicing) rectangle, in pixels.</summary>
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] List<Sprite> sprites = new List<Sprite>();
	[SerializeField] UIAtlas mReplacement;

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			// A chain that comes back to this atlas would never end: refuse it.
			for (UIAtlas a = value; a != null; a = a.mReplacement)
			{
				if (a == this) { value = null; break; }
			}
			mReplacement = value;
		}
	}

	// The end of the replacement chain.
	UIAtlas Final
	{
		get
		{
			UIAtlas a = this;
			while (a.mReplacement != null) a = a.mReplacement;
			return a;
		}
	}

	public List<Sprite> spriteList
	{
		get { return Final.sprites; }
		set { Final.sprites = value ?? new List<Sprite>(); }
	}

	/// <summary>The sprite of that name, or null.</summary>
	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in Final.sprites) if (s != null && s.name == name) return s;
		return null;
	}
}
