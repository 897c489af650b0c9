// Stand-in for SpriteStudio's asset database component: the animations of a scene, looked up by name.
using System.Collections.Generic;
using UnityEngine;

public class SsAssetDatabase : MonoBehaviour
{
	/// <summary>The animations this database holds; a scene builder fills it (or calls Add).</summary>
	public List<SsAnimation> animeList = new List<SsAnimation>();

	public void Add(SsAnimation anime) { animeList.Add(anime); }

	/// <summary>The animation with this name, or null when the database has none.</summary>
	public SsAnimation GetAnime(string name)
	{
		foreach (SsAnimation anime in animeList)
		{
			if (anime != null && anime.name == name) return anime;
		}
		return null;
	}
}
