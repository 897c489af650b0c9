// The scene "Ending" (the greeting, the scrolling title, every country's flag, the last message)
// and its prefab ED/FlagSet. The game has no loader for it; the player starts it by name.
using UnityEngine;

public static class EndingScene
{
	// The 3D interface is drawn at 0.002 world units a unit: the screen (an orthographic camera of
	// size 1) is 1000 units high, and the flag rows, made at y -700, start just below it.
	const float UiScale = 0.002f;

	public static void Create()
	{
		GameObject camera = Build.Go("Camera 3D");
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		Camera camera3D = Build.Add<Camera>(camera);
		camera3D.orthographic = true;
		camera3D.orthographicSize = 1f;
		Build.Add<Resolution>(camera);

		GameObject root = Build.Go("UI Root (3D)");
		GameObject assets = Build.Go("EndingAssets", root);
		Build.Go("ScrollView", assets);
		GameObject title = Build.Go("JourneyAreaTitle", assets, 0f, -420f);
		Build.Label("Label", title);
		Build.Audio(Build.Go("TextAnime_GoodjobEn", assets, 0f, 300f));
		Build.Audio(Build.Go("TextAnime_GoodjobJp", assets, 0f, 300f));
		Build.Go("AllClearMessage", assets, 0f, 150f);
		GameObject user = Build.Go("UserInfoArea", assets, 0f, -100f);
		Build.Add<UITexture>(Build.Go("UserPhoto", user, -150f, 0f));
		Build.Label("UserNameLabel", user).transform.localPosition = new Vector3(100f, 0f, 0f);
		Build.Go("NumberOfCompleteCountriesLabel", assets, 0f, -900f);
		Build.Go("LetsCountLabel", assets, 0f, -600f);
		// The last message is art in each language; it comes up from below the screen to the middle.
		GameObject last = Build.Go("LastMessage", assets, 0f, -700f);
		Build.Set(Build.Add<AutoHideAtLang>(Build.Go("EN", last)), "_lang", SystemLanguage.English);
		Build.Set(Build.Add<AutoHideAtLang>(Build.Go("JP", last)), "_lang", SystemLanguage.Japanese);
		// Scaled once its children are placed (a new child keeps its world scale).
		root.transform.localScale = new Vector3(UiScale, UiScale, UiScale);

		GameObject ui = Build.Go("UI Root (2D)");
		Build.InterfaceCamera("Camera 2D", ui).depth = 1f;
		GameObject panel = Build.Go("Panel", ui, 0f, 330f);
		Build.Add<UIPanel>(panel);
		Build.Label("CountOfCountriesLabel", panel);
		GameObject back = Build.Button("BackTitleBtn", ui, null, "pressBackButton", -450f, 330f);
		Build.Add<backToTitle>(back);

		// Debug overlays: the last log lines and the frame rate.
		GameObject debug = Build.Go("DebugInfo", ui, -500f, -300f);
		Build.Add<UILabel>(debug);
		Build.Add<LogConsole>(debug);
		Build.Add<GUIText>(debug);
		Build.Add<fps>(debug);
		Build.Add<KindleLandscapeBugfix>(Build.Go("KindleLandscapeBugfix"));

		GameObject controller = Build.Go("EDSceneController");
		Build.Audio(controller).loop = true;
		Build.Add<EDSceneController>(controller);
	}

	public static void RegisterPrefabs()
	{
		Host.RegisterPrefab("ED/FlagSet", CreateFlagSet);
	}

	/// <summary>A flag of the ending: the flag picture and the country's name, tapped on its collider.</summary>
	static GameObject CreateFlagSet()
	{
		GameObject flag = Build.Go("FlagSet");
		Build.Add<BoxCollider>(flag);
		Build.Add<EDFlagObject>(flag);
		Build.Add<MeshRenderer>(Build.Go("FlagSpriteMini", flag));
		Build.Label("CountryNameLabel", flag).transform.localPosition = new Vector3(0f, -80f, 0f);
		flag.transform.localScale = new Vector3(UiScale, UiScale, UiScale);
		return flag;
	}
}
