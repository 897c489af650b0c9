// The scene "MapPuzzle" (MPmain on "Scene Manager") and the prefabs it loads: MAP/Pieces<Area> (one
// child per country code holding a blank square shape), the billboard texts and the flag atlases.
// The map lies in the 3-D world from (0,0) to (3600,-1800), ten units a degree of longitude and
// latitude; the 2-D panel sits at (-2000,2000) under an orthographic camera 480 high.
using UnityEngine;

public static class MapPuzzleScene
{
	const float MapWidth = 3600f, MapHeight = 1800f, PieceSide = 50f;

	static readonly string[] areaNames = { "Asia", "Europe", "Africa", "America", "Oceania" };
	// Where the camera starts for each area (longitude, latitude), in CountryArea order.
	static readonly Vector2[] areaStarts = { new Vector2(100f, 35f), new Vector2(15f, 50f), new Vector2(20f, 0f), new Vector2(-80f, 15f), new Vector2(160f, -15f) };

	public static void Create()
	{
		GameObject scene = Build.Go("Scene Manager");
		Build.Add<MPmain>(scene);

		GameObject world = CreateMap();
		GameObject curtain = Build.Go("FaderCurtain", world.transform.FindChild("Main Camera").gameObject);
		Build.Add<MeshRenderer>(curtain);
		Build.Audio(curtain);
		Marker("ZoomInLimit", world, new Vector3(0f, 0f, -100f));
		Marker("ZoomOutLimit", world, new Vector3(0f, 0f, -1000f));

		GameObject panel = Create2D();
		GameObject pieces = Build.Go("Pieces", panel);
		Build.Audio(pieces);
		Build.Go("countryName", pieces, 0f, -300f);
		GameObject tray = Build.Go("MPPieceBase", panel, 0f, -300f);
		Build.Add<BoxCollider>(tray).size = new Vector3(250f, 250f, 1f);
		Build.Audio(tray);
		CreateControls(panel);
		CreateDialog(panel, scene);
		CreateStartBoard(panel);
		GameObject completeBoard = Build.Go("CompleteBoard", panel);
		completeBoard.transform.localScale = Vector3.zero;
		TweenScale grow = Build.Add<TweenScale>(completeBoard);
		grow.from = Vector3.zero;
		grow.duration = 0.5f;
		grow.enabled = false;
		CreateInfoDialog(panel);

		GameObject objects = Build.Go("Objects");
		GameObject piecesTweens = Build.Go("piecesTweens", objects);
		for (int i = 0; i < 2; i++) Build.Add<TweenPosition>(piecesTweens).enabled = false;
		Build.Add<TextMesh>(Build.Go("text", objects));

		GameObject bgm = Build.Go("gameBGM");
		Build.Audio(bgm).loop = true;
		Build.Add<gameBGM>(bgm);
	}

	/// <summary>The 3-D world: the camera, the sea under the map's place, and where the camera starts.</summary>
	public static GameObject CreateMap()
	{
		GameObject world = Build.Go("3D");
		GameObject camera = Build.Go("Main Camera", world);
		camera.tag = "MainCamera";
		Build.Add<Camera>(camera).fieldOfView = 75.14f;	// shows 480 units up and down at z -624
		Build.Add<TweenPosition>(camera).enabled = false;
		GameObject mapBase = Build.Go("mapBase", world);
		Shape(Build.Go("sea", mapBase), new Vector3(0f, 0f, 0f), new Vector3(MapWidth, -MapHeight, 0f));
		Marker("mainCameraTopPosition", world, new Vector3(MapWidth / 2f, -MapHeight / 2f, -1000f));
		for (int i = 0; i < areaNames.Length; i++)
		{
			Marker("mainCamera" + areaNames[i] + "StartPosition", world, MapPoint(areaStarts[i].x, areaStarts[i].y, -624f));
		}
		return world;
	}

	/// <summary>The 2-D panel "2D" and its orthographic camera.</summary>
	public static GameObject Create2D()
	{
		GameObject camera2D = Build.Go("2DCamera");
		camera2D.transform.position = new Vector3(-2000f, 2000f, -500f);
		Camera ortho = Build.Add<Camera>(camera2D);
		ortho.orthographic = true;
		ortho.orthographicSize = 480f;

		GameObject panel = Build.Go("2D");
		panel.transform.position = new Vector3(-2000f, 2000f, 0f);
		return panel;
	}

	/// <summary>The start board, above the screen until it slides in ([0]) and out ([1]).</summary>
	public static void CreateStartBoard(GameObject panel)
	{
		GameObject startBoard = Build.Go("StartBoard", panel, 0f, 1000f);
		Build.Slide(startBoard, new Vector3(0f, 1000f, -30f), new Vector3(0f, 0f, -30f), 1f);
		Build.Slide(startBoard, new Vector3(0f, 0f, -30f), new Vector3(0f, 1000f, -30f), 1f);
		Build.Audio(startBoard);
	}

	/// <summary>The back button and the medal row with its cursor.</summary>
	public static void CreateControls(GameObject panel)
	{
		GameObject controls = Build.Go("Controls", panel);
		GameObject back = Build.Button("BackButton", controls, null, "pressBackButton", 0f, 400f);
		back.GetComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		Build.Add<backToTitle>(back);
		Build.Audio(back);
		GameObject medals = Build.Go("ClearMedalsArea", controls, 0f, 430f);
		Build.Add<ClearMedalAction>(medals);
		for (int i = 0; i <= 14; i++)
		{
			GameObject medal = Build.Go("ClearMedal" + i, medals, -420f + 60f * i, 0f);
			Build.Go("ClearMedalBack", medal);
			Build.Go("ClearMedalBad", medal);
			Build.Go("ClearMedalGood", medal);
		}
		Build.Go("ClearMedalGide", medals);
	}

	/// <summary>The continue and tea-break dialog, off the screen until it slides in.</summary>
	static void CreateDialog(GameObject panel, GameObject scene)
	{
		GameObject assets = Build.Go("MPDialogAssets", panel, 0f, 1000f);
		Build.Add<TweenPosition>(assets).enabled = false;
		GameObject dialog = Build.Go("MPDialog", assets);
		UIFont font = Build.Add<UIFont>(Build.Go("Font", dialog));
		Build.Label("MPInfoTextLabel", dialog).font = font;
		Build.Label("MPRemainingNumLabel", dialog).font = font;
		Build.Audio(Build.Button("YesBtn", dialog, scene, "pressYesButton"));
		Build.Audio(Build.Button("NoBtn", dialog, scene, "pressNoButton"));
		Build.Go("Chizuko_talk_ssa", assets);
		Build.Go("ChizukoSelifBalloon", assets);
	}

	/// <summary>The card of a placed country: its names, its flag, and a shape behind the name.</summary>
	static void CreateInfoDialog(GameObject panel)
	{
		GameObject dialog = Build.Go("MPCountryInfoDialog", panel);
		Build.Add<UIPanel>(dialog);
		Build.Add<RageSpline>(Build.Go("MPCountryNameBase", dialog));
		Build.Label("MPCountryNameLabel", dialog);
		Build.Label("MPFullCountryNameLabel", dialog);
		Build.Add<UISprite>(Build.Go("FlagImg", dialog));
	}

	static void Marker(string name, GameObject parent, Vector3 position)
	{
		Build.Go(name, parent).transform.localPosition = position;
	}


	static Vector3 MapPoint(float longitude, float latitude, float z)
	{
		return new Vector3((longitude + 180f) * MapWidth / 360f, (latitude - 90f) * MapHeight / 180f, z);
	}

	/// <summary>A blank placeholder shape: a RageSpline whose mesh is the rectangle between two corners.</summary>
	static void Shape(GameObject go, Vector3 a, Vector3 b)
	{
		Build.Add<RageSpline>(go);
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { a, new Vector3(b.x, a.y, 0f), b, new Vector3(a.x, b.y, 0f) };
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		Build.Add<MeshFilter>(go).mesh = mesh;
		Build.Add<MeshRenderer>(go);
	}

	/// <summary>MAP/Pieces&lt;Area&gt;: every country of the area by code, at its place on the map.</summary>
	static GameObject CreatePieces(int area)
	{
		GameObject root = Build.Go("Pieces" + areaNames[area]);
		for (int part = 1; part <= 4; part++)
		{
			foreach (Country country in CountriesInfo.SharedInstance.GetCountriesWithArea((CountryArea)area, part, false))
			{
				GameObject go = Build.Go(country.countryCode, root);
				go.transform.localPosition = MapPoint(country.longitude, country.latitude, 0f);
				float h = PieceSide / 2f;
				Shape(Build.Go("shape", go), new Vector3(-h, h, 0f), new Vector3(h, -h, 0f));
			}
		}
		return root;
	}

	public static void RegisterPrefabs()
	{
		for (int i = 0; i < areaNames.Length; i++)
		{
			int area = i;
			Host.RegisterPrefab("MAP/Pieces" + areaNames[i], () => CreatePieces(area));
		}
		foreach (string lang in new[] { "JP", "EN" })
		{
			Host.RegisterPrefab("BillboardText/StartTxt" + lang, () => Build.Go("StartTxt" + lang));
			Host.RegisterPrefab("BillboardText/CompletedTxt" + lang, () => Build.Go("CompletedTxt" + lang));
		}
	}
}
