// The scene builders that the player knows, by the names the game loads, and the host's taps.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Title", TitleScene.Create);
		Host.RegisterScene("Title#SelectLangDialog", TitleScene.CreateSelectLangDialog);
		TitleScene.RegisterPrefabs();
		// Flags/L/<code> Atlas: the large flag of a country, an atlas whose art is not shipped.
		Host.RegisterPrefabs("Flags/L/", name => Build.Add<UIAtlas>(Build.Go(name)).gameObject);
		Host.RegisterScene("HelpPages", HelpPagesScene.Create);
		Host.RegisterScene("Passport", PassportScene.Create);
		Host.RegisterScene("FlagFlash", FlagFlashScene.Create);
		Host.RegisterScene("FFSettings", FlagFlashScene.CreateSettings);
		Host.RegisterScene("Ending", EndingScene.Create);
		EndingScene.RegisterPrefabs();
		Host.RegisterScene("SpinningGlobe", SpinningGlobeScene.Create);
		SpinningGlobeScene.RegisterPrefabs();
		Host.RegisterScene("MapPuzzle", MapPuzzleScene.Create);
		MapPuzzleScene.RegisterPrefabs();
		Host.RegisterScene("MapQuiz", MapQuizScene.Create);
		Host.RegisterScene("FlagQuiz", FlagQuizScene.Create);
		Host.RegisterScene("FlagQuiz#ResultDialog", FlagQuizScene.CreateResultDialog);
		FlagQuizScene.RegisterPrefabs();
		Host.RegisterScene("PrizeMovie", PrizeMovieScene.Create);
		Host.RegisterScene("ImagePhoto", ImagePhotoScene.Create);
		Host.RegisterScene("StampGetEvent", StampGetEventScene.Create);
		Host.RegisterScene("SuiteCase", SuiteCaseScene.Create);
		SuiteCaseScene.RegisterPrefabs();
	}

	/// <summary>A start of the program: the named scene, with the Common Objects in its first load.</summary>
	public static void Start(string scene)
	{
		using (Host.Building())
		{
			Host.LoadScene(scene);
			CommonObjects.Create();
		}
	}

	/// <summary>A tap on the active object at the path, as NGUI delivers it.</summary>
	public static bool Tap(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) return false;
		UICamera.Tap(go);
		return true;
	}

	/// <summary>The text of every active label, with its path.</summary>
	public static List<string> Labels()
	{
		List<string> list = new List<string>();
		foreach (Object o in Object.FindObjectsOfType(typeof(UILabel)))
		{
			UILabel label = (UILabel)o;
			if (label.enabled) list.Add(PathOf(label.transform) + ": " + label.text);
		}
		return list;
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
