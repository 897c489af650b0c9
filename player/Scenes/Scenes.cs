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

	/// <summary>
	/// A tap on the active object at the path, as a finger gives it: a touch (and the mouse) goes
	/// down where a camera shows the object's collider, for the scripts that read the input
	/// themselves; a frame passes, it goes up, and NGUI delivers its press and click to the object.
	/// </summary>
	public static bool Tap(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) return false;
		Vector3? screen = ScreenPoint(go);
		if (screen.HasValue)
		{
			Input.SetTouches(new Touch { position = screen.Value, phase = TouchPhase.Began, tapCount = 1 });
			Input.SetMouse(screen.Value, true);
			Host.Step();
			Input.SetTouches();
			Input.SetMouse(screen.Value, false);
		}
		UICamera.Tap(go);
		return true;
	}

	// Where a camera shows the object's collider on the screen, the deepest such camera first.
	static Vector3? ScreenPoint(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (collider == null) return null;
		Camera best = null;
		Vector3 point = Vector3.zero;
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera camera = (Camera)o;
			if (!camera.enabled || (best != null && best.depth >= camera.depth)) continue;
			Vector3 p = camera.WorldToScreenPoint(go.transform.position);
			RaycastHit hit;
			if (camera.pixelRect.Contains(p) && collider.Raycast(camera.ScreenPointToRay(p), out hit, float.PositiveInfinity))
			{
				best = camera;
				point = p;
			}
		}
		return best == null ? (Vector3?)null : point;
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
