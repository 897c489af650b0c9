// The scene "SuiteCase" (SCmain on "SuitecaseControl"), all under "StickerAsset", which the map puzzle
// destroys when its sticker event ends: the new sticker that flies into the case, the guide, the
// forward and back buttons, the name tag and the count, the case slot, the name dialog of a tapped
// sticker, and (when opened from the title) the lid, album, passport and movie buttons. The cases
// SuiteCase/SC<Colour> are prefabs whose lid carries a slot for each sticker. The UI is 960 units
// high, centred at the origin, under the orthographic "SuitecaseCamera".
using UnityEngine;

public static class SuiteCaseScene
{
	const float StickerSide = 90f;

	public static void Create()
	{
		GameObject asset = Build.Go("StickerAsset");
		GameObject control = Build.Go("SuitecaseControl", asset);
		Build.Add<SCmain>(control);
		GameObject cameraObject = Build.Go("SuitecaseCamera", asset);
		cameraObject.transform.localPosition = new Vector3(0f, 0f, -1000f);
		Camera camera = Build.Add<Camera>(cameraObject);
		camera.orthographic = true;
		camera.orthographicSize = 480f;
		camera.farClipPlane = 2000f;

		GameObject ui = Build.Go("2D", asset);
		GameObject back = Build.Button("BackButton", ui, null, "pressBackButton", -580f, 400f);
		Build.Add<backToTitle>(back);
		Build.LocalizedLabel("Label", Build.Button("openButton", ui, control, "openCloseSuitecase", 500f, -400f), "SC_Open");
		GameObject contents = Build.Go("ContentsBG", ui);
		Build.Button("AlbumBtn", contents, control, "openAlbum", 500f, 300f);
		Build.Button("PassportBtn", contents, control, "openPassport", 500f, 150f);
		Build.Button("HandyCamBtn", contents, control, "openHandyCam", 500f, 0f);

		GameObject suitcase = Build.Go("suitcaseSet", ui, 0f, -1000f);
		Build.Add<TweenPosition>(suitcase).enabled = false;
		Build.Audio(suitcase);

		GameObject got = Build.Go("GetedSticker", ui);
		got.transform.localScale = Vector3.zero;
		TweenScale grow = Build.Add<TweenScale>(got);
		grow.from = Vector3.zero;
		grow.to = Vector3.one;
		grow.duration = 0.5f;
		grow.eventReceiver = control;
		grow.callWhenFinished = "dispTwinkle";
		grow.enabled = false;
		Build.Slide(got, Vector3.zero, new Vector3(0f, 1000f, 0f), 0.5f);
		Build.Audio(got);
		GameObject flying = Build.Go("Sticker", got, 0f, 165f);
		Build.Audio(flying);
		Build.Add<TweenPosition>(flying).enabled = false;
		TweenScale shrink = Build.Add<TweenScale>(flying);
		shrink.from = Vector3.one;
		shrink.enabled = false;
		Build.Add<TweenRotation>(flying).enabled = false;
		Build.Add<UISprite>(Build.Go("Sprite", flying)).atlas = Host.Prefab(CreateAtlas).GetComponent<UIAtlas>();
		Build.Go("StickerKira", got);

		GameObject chizuko = Build.Go("chizukoSet", ui, -1200f, 0f);
		Build.Add<TweenPosition>(chizuko).enabled = false;
		GameObject balloon = Build.Go("ChizukoSelif", chizuko);
		// The first line names the new sticker: its name, then the line below it.
		GameObject firstLine = Build.Go("SelifLabels0", balloon);
		Build.Label("stickerNameLabel", firstLine);
		Build.Go("getTxtBottomLabel", firstLine, 0f, -54f);
		Build.Go("SelifLabels1", balloon);

		GameObject buttons = Build.Go("buttons", ui, 0f, -700f);
		Build.Slide(buttons, new Vector3(0f, -700f, 0f), new Vector3(0f, -380f, 0f), 0.5f);
		Build.Slide(buttons, new Vector3(0f, -380f, 0f), new Vector3(0f, -700f, 0f), 0.5f);
		GameObject forward = Build.Button("GoCaseBtn", buttons, control, "pushForwardButton", 200f, 0f);
		Build.Audio(forward);
		Build.Add<UILocalize>(Build.Label("CommonBtn0Label", forward).gameObject);
		Build.Audio(Build.Button("BackGameBtn", buttons, control, "pushBackButton", -200f, 0f));

		GameObject ribbon = Build.Go("AllCorectRibon", ui, 0f, 700f);
		Build.Slide(ribbon, new Vector3(0f, 700f, 0f), new Vector3(0f, 300f, 0f), 0.5f);
		Build.Slide(ribbon, new Vector3(0f, 300f, 0f), new Vector3(0f, 700f, 0f), 0.5f);
		Build.Go("stickerAllcollectTxtEN", ribbon);
		Build.Go("stickerAllcollectTxtJP", ribbon);

		GameObject tag = Build.Go("PresentUserTag", ui, -245f, 420f);
		Build.Slide(tag, new Vector3(-245f, 420f, 0f), new Vector3(-245f, 700f, 0f), 0.5f);
		TweenRotation swing = Build.Add<TweenRotation>(tag);
		swing.to = new Vector3(0f, 0f, 30f);
		swing.enabled = false;
		Build.Label("PresentUserNameLabel", tag);
		GameObject number = Build.Go("CorectNumer", ui, 400f, 420f);
		Build.Slide(number, new Vector3(400f, 420f, 0f), new Vector3(400f, 700f, 0f), 0.5f);
		Build.Label("CorectNumLabel", number);
		Build.Label("TotalNumLabel", number).transform.localPosition = new Vector3(40f, 0f, 0f);

		GameObject dialog = Build.Go("StickerNameDialog", ui);
		dialog.transform.localPosition = new Vector3(-800f, 800f, -10f);
		Build.Go("stickerNameBaseArrow", dialog);
		Build.Label("FindCountryNameLabel", dialog);
		Build.Label("StickerNameLabel", dialog);
	}

	/// <summary>The atlas of the sticker pictures, one sprite a sticker.</summary>
	static GameObject CreateAtlas()
	{
		UIAtlas atlas = Build.Add<UIAtlas>(Build.Go("StickerAtlas"));
		foreach (string code in SCContext.StickerCollectionCountries)
		{
			atlas.spriteList.Add(new UIAtlas.Sprite { name = "Sticker" + code, outer = new Rect(0f, 0f, 200f, 200f) });
		}
		return atlas.gameObject;
	}

	/// <summary>SuiteCase/SC&lt;Colour&gt;: a case whose lid ("caseFront") holds the sticker slots, five in a row.</summary>
	static GameObject CreateCase(string colour)
	{
		GameObject root = Build.Go("SC" + colour);
		GameObject front = Build.Go("caseFront", root);
		GameObject stickers = Build.Go("Stickers", front);
		string[] codes = SCContext.StickerCollectionCountries;
		for (int i = 0; i < codes.Length; i++)
		{
			GameObject sticker = Build.Go("Sticker" + codes[i], stickers, -300f + 150f * (i % 5), 240f - 150f * (i / 5));
			Build.Add<UIPanel>(sticker);
			Build.Add<BoxCollider>(sticker).size = new Vector3(StickerSide, StickerSide, 1f);
			Build.Go("Sprite", sticker).transform.localScale = new Vector3(StickerSide, StickerSide, 1f);
		}
		return root;
	}

	public static void RegisterPrefabs()
	{
		foreach (string colour in new[] { "White", "Blue", "Pink" })
		{
			string c = colour;
			Host.RegisterPrefab("SuiteCase/SC" + c, () => CreateCase(c));
		}
	}

}
