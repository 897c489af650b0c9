// The scene builders that the player knows, by the names the game loads, and the host's taps,
// drags and typing.
using System.Collections.Generic;
using System.Globalization;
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
	/// A tap, as a finger gives it: a touch (and the mouse) goes down at the target, for the
	/// scripts that read the input themselves; a frame passes, it goes up, and NGUI delivers its
	/// press and click to the object pressed there. Null when done, else why nothing was tapped.
	/// </summary>
	public static string Tap(string target)
	{
		Vector2 point;
		GameObject pressed;
		string missing = Locate(target, out point, out pressed);
		if (missing == null) TapAt(point, pressed);
		return missing;
	}

	static void TapAt(Vector2 point, GameObject pressed)
	{
		Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began, tapCount = 1 });
		Input.SetMouse(point, true);
		Host.Step();
		Input.SetTouches();
		Input.SetMouse(point, false);
		if (pressed != null) UICamera.Tap(pressed);
	}

	/// <summary>
	/// A drag, as a finger gives it: down at one target, moving over several frames to the other
	/// (touches with their phases and deltas, the mouse button held, NGUI's OnDrag), and up there.
	/// NGUI's press and release go to the object pressed at the start. Null when done, else why not.
	/// </summary>
	public static string Drag(string from, string to)
	{
		Vector2 start, end;
		GameObject pressed, below;
		string missingStart = Locate(from, out start, out pressed), missingEnd = Locate(to, out end, out below);
		if (missingStart != null || missingEnd != null) return missingStart ?? missingEnd;
		const int moves = 10;
		Input.SetTouches(new Touch { position = start, phase = TouchPhase.Began });
		Input.SetMouse(start, true);
		UICamera.Press(pressed, true);
		Host.Step();
		Vector2 at = start;
		for (int i = 1; i <= moves; i++)
		{
			Vector2 next = start + (end - start) * (i / (float)moves);
			Input.SetTouches(new Touch { position = next, deltaPosition = next - at, phase = TouchPhase.Moved });
			Input.SetMouse(next, true);
			UICamera.Drag(pressed, next - at);
			at = next;
			Host.Step();
		}
		Input.SetTouches(new Touch { position = end, phase = TouchPhase.Ended });
		Input.SetMouse(end, false);
		UICamera.Press(pressed, false);
		Host.Step();
		Input.SetTouches();
		return null;
	}

	/// <summary>
	/// Typing, as a keyboard gives it to the input field at the path: a tap selects the field, the
	/// text goes in, and Enter submits it. Null when done, else why not.
	/// </summary>
	public static string Type(string path, string text)
	{
		Vector2 point;
		GameObject field;
		string missing = Locate(path, out point, out field);
		if (missing != null) return missing;
		TapAt(point, field);
		return UICamera.Type(field, text) ? null : "no input field at " + path;
	}

	// The point where a finger goes down for the target, and the object that NGUI presses there
	// (null for none). "X,Y" is a point in screen pixels, which presses the collider hit first
	// there. A path names the first of its active objects that a camera shows: the object itself
	// when it has a collider, else what is hit where it is shown. Null when found, else why not.
	static string Locate(string target, out Vector2 point, out GameObject pressed)
	{
		string[] xy = target.Split(',');
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
		{
			point = new Vector2(x, y);
			pressed = HitAt(point);
			return null;
		}
		bool any = false;
		foreach (GameObject go in Host.FindAll(target))
		{
			any = true;
			Vector3? screen = ScreenPoint(go);
			if (!screen.HasValue) continue;
			point = screen.Value;
			pressed = go.GetComponent<Collider>() != null ? go : HitAt(point);
			return null;
		}
		point = Vector2.zero;
		pressed = null;
		return (any ? "no camera shows " : "no active object at ") + target;
	}

	// The enabled cameras, the deepest first: the one drawn last takes a finger first.
	static List<Camera> Cameras()
	{
		List<Camera> cameras = new List<Camera>();
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) cameras.Add((Camera)o);
		cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
		return cameras;
	}

	// Where a camera shows the object on the screen, the deepest such camera first: where its ray
	// hits the object's enabled collider, or for an object without one, where it stands in front
	// of the camera.
	static Vector3? ScreenPoint(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return null;
		foreach (Camera camera in Cameras())
		{
			Vector3 p = camera.WorldToScreenPoint(go.transform.position);
			RaycastHit hit;
			if (!camera.pixelRect.Contains(p)) continue;
			if (collider == null ? p.z >= camera.nearClipPlane : collider.Raycast(camera.ScreenPointToRay(p), out hit, float.PositiveInfinity)) return p;
		}
		return null;
	}

	// The object whose collider a camera's ray through the point hits first, the deepest camera first.
	static GameObject HitAt(Vector2 point)
	{
		foreach (Camera camera in Cameras())
		{
			RaycastHit hit;
			if (camera.pixelRect.Contains(point) && Physics.Raycast(camera.ScreenPointToRay(point), out hit)) return hit.collider.gameObject;
		}
		return null;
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
