// The scene "SpinningGlobe" (the globe of flags, a back button and the free edition's banner), and
// the prefabs that it loads: SG/pf_flagCloth (a flag) and SG/CountryDetailDialog (the country's card).
using SpinningGlobe;
using UnityEngine;

public static class SpinningGlobeScene
{
	public static void Create()
	{
		// The 3-D part: the camera looks along +z at the globe's centre, the origin; the flags stand
		// 25 units out from it.
		GameObject world = Build.Go("3D");
		GameObject camera = Build.Go("Main Camera", world);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -80f);
		Build.Add<Camera>(camera);
		Build.Add<UICamera>(camera);
		Build.Add<SGMainCameraController>(camera);

		GameObject earth = Build.Go("Earth", world);
		Build.Add<MeshRenderer>(earth);
		Build.Add<SGEarthObject>(earth).isRotation = true;
		Build.Add<MeshRenderer>(Build.Go("Cloud", earth));
		GameObject flags = Build.Go("Flags", earth);
		Build.Add<SGFlagGenerator>(flags);
		Build.Audio(flags);
		GameObject effect = Build.Go("Selected Flag - Effect", earth);
		Build.Add<MeshRenderer>(effect);
		Build.Add<SGSelectedEffect>(effect);
		GameObject icon = Build.Go("Selected Flag - Icon", earth);
		Build.Add<MeshRenderer>(icon);
		Build.Add<SGSelectedIcon>(icon);
		GameObject moon = Build.Go("Moon", world);
		moon.transform.position = new Vector3(60f, 25f, 40f);
		Build.Add<MeshRenderer>(moon);

		// The 2-D part, one unit a pixel: the country's two name labels at the top right, which
		// slide and fade in.
		GameObject gui = Build.Go("2D");
		GameObject guiCamera = Build.Go("GUI Camera", gui);
		guiCamera.transform.localPosition = new Vector3(0f, 0f, -100f);
		Camera guiView = Build.Add<Camera>(guiCamera);
		guiView.orthographic = true;
		guiView.orthographicSize = Screen.height / 2f;
		Build.Add<UICamera>(guiCamera);
		GameObject back = Build.Button("BackButton", Build.Go("Anchor - Control Back", Build.Go("Control Panel", gui), -450f, 330f), null, "pressBackButton");
		Build.Add<backToTitle>(back);
		GameObject panel = Build.Go("Panel - Country Info", gui);
		Build.Add<SGCountryInfoPanel>(panel);
		GameObject anchor = Build.Go("Anchor - Country Info", panel, 380f, 300f);
		NameLabel("CountryName1", anchor, 0f);
		NameLabel("CountryName2", anchor, -40f);

		// The free edition's banner at the bottom, off while the country's card is open; its gate
		// opens under BannerDialogRoot.
		Build.Go("BannerDialogRoot", gui);
		GameObject banner = TitleScene.CreateBanner();
		banner.transform.parent = gui.transform;
		banner.transform.localPosition = new Vector3(0f, -330f, 0f);
		Build.Add<SpinningGlobeBannerEnable>(banner.transform.Find("Banner").gameObject);

		// The character animations that the card's Chara plays, named after the country codes.
		SsAssetDatabase database = Build.Add<SsAssetDatabase>(Build.Go("SpriteStudioDatabase"));
		for (int i = 0; i < CountriesInfo.SharedInstance.NumberOfCountry(); i++)
		{
			string code = CountriesInfo.SharedInstance.GetCountryWithID(i).countryCode;
			database.Add(new SsAnimation("chara_" + code + "_normal_ssa", 60));
			database.Add(new SsAnimation("chara_" + code + "_action_ssa", 30));
		}
	}

	static void NameLabel(string name, GameObject anchor, float y)
	{
		UILabel label = Build.Label(name, anchor);
		label.transform.localPosition = new Vector3(0f, y, 0f);
		label.alpha = 0f;
		TweenAlpha alpha = Build.Add<TweenAlpha>(label.gameObject);
		alpha.from = 0f;
		alpha.to = 1f;
		alpha.duration = 0.5f;
		alpha.enabled = false;
		Build.Slide(label.gameObject, new Vector3(100f, y, 0f), new Vector3(0f, y, 0f), 0.5f);
	}

	public static void RegisterPrefabs()
	{
		Host.RegisterPrefab("SG/pf_flagCloth", CreateFlag);
		Host.RegisterPrefab("SG/CountryDetailDialog", CreateCountryDetailDialog);
	}

	/// <summary>A flag: its cloth with a collider for the taps, the name label above it. It stands at the globe's centre.</summary>
	static GameObject CreateFlag()
	{
		GameObject flag = Build.Go("pf_flagCloth");
		Build.Add<MeshRenderer>(flag);
		Build.Add<BoxCollider>(flag);
		Build.Add<SGFlagObject>(flag);
		Build.Label("flagCountryName", flag).transform.localPosition = new Vector3(0f, 1f, 0f);
		return flag;
	}

	/// <summary>
	/// The country's card: its labels, flag, character, voice buttons and greeting balloon as direct
	/// children; a fade and the opening pop (the second tween); each close button calls the card's
	/// two close handlers.
	/// </summary>
	static GameObject CreateCountryDetailDialog()
	{
		GameObject dialog = Build.Go("CountryDetailDialog");
		Build.Add<CountryDetailDialogAction>(dialog);
		TweenAlpha fade = Build.Add<TweenAlpha>(dialog);
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.3f;
		TweenScale open = Build.Add<TweenScale>(dialog);
		open.from = new Vector3(0.8f, 0.8f, 1f);
		open.duration = 0.3f;

		Build.Add<RageSpline>(Build.Go("frame", Build.Go("dialog01", dialog)));
		foreach (string label in new[] { "textCountryName", "textCountryEngName", "textCountryFullNameJ", "textCountryFullNameE", "textCapital", "textCurrency", "textLanguage", "textPoplation", "textFamousStories" })
		{
			Build.Label(label, dialog).transform.localScale = new Vector3(52f, 52f, 1f);
		}
		GameObject flag = Build.Go("Flag", dialog, -200f, 120f);
		Build.Add<SGDialogFlag>(flag);
		Build.Add<UISprite>(Build.Go("FlagImg", flag));

		GameObject chara = Build.Button("Chara", dialog, null, "playAction");
		Build.Add<SsSprite>(chara);
		Build.Add<CharaAction>(chara);
		Build.Add<UIButtonSound>(chara);
		foreach (string sound in new[] { "soundPlayBtn0", "soundPlayBtn1" })
		{
			GameObject button = Build.Go(sound, dialog);
			Build.Add<BoxCollider>(button);
			Build.Add<UIButtonSound>(button);
		}
		GameObject balloon = Build.Go("greetBalloon", dialog);
		Build.Label("GreetTextLabel", balloon);

		foreach (string close in new[] { "closeBtn01", "closeBtn02" })
		{
			Build.Message(Build.Button(close, dialog, dialog, "willDisappearDialog"), dialog, "hideDialog");
		}
		return dialog;
	}
}
