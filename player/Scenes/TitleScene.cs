// The scene "Title" (the menu), its additive first-run dialog "Title#SelectLangDialog", and the
// prefabs that the title loads: TT/NewFeatureDialog and ParentalGate/PGDialog.
using UnityEngine;

public static class TitleScene
{
	/// <summary>False builds the title without the free-edition switcher (all areas, user switch).</summary>
	public static bool freeEdition = true;

	/// <summary>
	/// Each clip list is handed whole to Build.Anim for its button. The names are used exactly as
	/// listed.
	/// </summary>
	static readonly string[] earthClips = { "TTEarthStepAsideR", "TTEarthStepAsideRB", "TTEarthStepAsideL", "TTEarthStepAsideLB", "TTEarthMoveDefPosiA", "TTEarthMoveDefPosiB" };
	static readonly string[] chizukoClips = { "TTChizukoMoveActivePosition", "TTChizukoMoveActivePositionB", "TTChizukoStepAsideL", "TTChizukoStepAsideB", "TTChizukoMoveDefPosiA", "TTChizukoMoveDefPosiB" };
	static readonly string[] kokkieClips = { "TTKokkieStepAsideR", "TTKokkieStepAsideB", "TTKokkieMoveActivePosition", "TTKokkieMoveActivePositionB", "TTKokkieMoveDefPosiA", "TTKokkieMoveDefPosiB" };

	public static void Create()
	{
		// The MainCamera tag is what Unity's Camera.main looks for.
		Build.InterfaceCamera("Main Camera").tag = "MainCamera";

		GameObject main = Build.Go("MainController");
		// The main controller's audio source loops, and BGMStarter and openingBGM share the object
		// with it.
		Build.Audio(main).loop = true;
		Build.Add<BGMStarter>(main);
		Build.Add<openingBGM>(main);
		Build.Add<TitleController>(main);
		Build.Audio(Build.Go("ClickSound"));

		GameObject root = Build.Go("UIRoot");
		GameObject titleAssets = Build.Go("TitleAssets", root);
		GameObject ui = Build.Go("NewTitleUI", titleAssets);
		GameObject control = Build.Go("TTControl", ui);
		Build.Add<TTControl>(control);

		GameObject logos = Build.Go("Logos", ui);
		Build.Anim(logos, "TTLogoHide");
		Build.Go("LogoEN", logos);
		Build.Go("LogoJP", logos);

		// The earth is a child of TTControl: its tap clips end with the event gotoSG, which reaches
		// TTControl on the way up.
		GameObject earth = Build.Button("SPBtn(Earth)", control, control, "SPBtnTap");
		// Three tap clips are added on top of the six movement clips.
		Animation earthAnimation = Build.Anim(earth, earthClips);
		foreach (string clip in new[] { "TTEarthTap", "TTEarthTapR", "TTEarthTapL" })
		{
			AnimationClip tap = new AnimationClip(clip, 1f);
			// Each tap clip is 1 long. It calls showSGParicle at 0.3 and gotoSG at its end, 1.0.
			tap.AddEvent(new AnimationEvent { time = 0.3f, functionName = "showSGParicle" });
			tap.AddEvent(new AnimationEvent { time = 1f, functionName = "gotoSG" });
			earthAnimation.AddClip(tap, clip);
		}
		Build.Go("EarthOnBack", ui);
		Build.Go("EarthKira", ui);
		// Chizuko and Kokkie each have their own six-clip list, and both send their taps to
		// TTControl.
		Build.Anim(Build.Button("MapContentsBtn(Chizuko)", ui, control, "MapContentsBtnTap"), chizukoClips);
		Build.Go("ChizukoOn", ui);
		Build.Anim(Build.Button("FlagContentsBtn(Kokkie)", ui, control, "FlagContentsBtnTap"), kokkieClips);
		Build.Go("KokkieOn", ui);
		foreach (string game in new[] { "MP", "MQ", "FF", "FQ" })
		{
			// MP, MQ, FF and FQ each get a button named by the code, sending the code plus BtnTap,
			// with a move clip and a shared pop clip.
			Build.Anim(Build.Button(game + "Btn", ui, control, game + "BtnTap"), "TT" + game + "BtnMove", "TTBtnPop");
		}
		// This button sends ClickForParent to MainController, and Build.Message adds
		// ForParentsBtnTap toward TTControl.
		GameObject forParents = Build.Button("ForParentsBtn", ui, main, "ClickForParent");
		Build.Message(forParents, control, "ForParentsBtnTap");
		Build.Go("TapParticle", ui);

		GameObject userContents = Build.Go("UserContents", ui);
		// The suitcase clip, 0.45 long, is added to a new Animation component on UserContents.
		AnimationClip suitcase = new AnimationClip("TTSuitCaseMove", 0.45f);
		Build.Add<Animation>(userContents).AddClip(suitcase, "TTSuitCaseMove");
		// The change-user button follows the same pattern as the parents' button: MainController
		// first, then TTControl.
		GameObject changeUser = Build.Button("ChangeUserBtn", userContents, main, "ClickChangeUser");
		Build.Message(changeUser, control, "ChangeUserBtnTap");
		Build.Button("SuitCaseBtn", userContents, main, "ClickSuiteCase");
		// This collider sends showUserContents to TTControl.
		Build.Button("UserContentsColider", ui, control, "showUserContents");

		GameObject userTag = Build.Go("PresentUserTag", titleAssets);
		Build.Label("PresentUserNameLable", userTag);
		GameObject tranks = Build.Go("Tranks", titleAssets);
		// There are three trunks, whose names end in W, B and P.
		foreach (string trank in new[] { "TrankW", "TrankB", "TrankP" }) Build.Go(trank, tranks);

		CreateSelectView(root);
		CreateChangeUserDialog(root);

		// The gate sits in its own UI root, apart from UIRoot. It is created before the review
		// dialog, which needs it.
		GameObject gateRoot = Build.Go("UI Root (2D)");
		GameObject gate = Build.Go("ParentalGate", Build.Go("Panel", Build.Go("Anchor", gateRoot)));
		CreateReviewDialog(root, gate);

		// With freeEdition false, no switcher is built at all.
		if (freeEdition) CreateFreeEditionSwitcher();
	}

	static void CreateSelectView(GameObject root)
	{
		GameObject view = Build.Go("SelectViewAssets", root);
		Build.Add<TitleSelectAreaView>(view);
		Build.Button("BackBtn", Build.Go("Anchor-BackBtn", view), view, "ClickBack");
		Build.Button("HomeBtn", view, view, "ClickHome");
		GameObject titles = Build.Go("ContentsTitle", view);
		foreach (string game in new[] { "FF", "FQ", "MP", "MQ" })
		{
			Build.Go("Title" + game + "EN", titles);
			Build.Go("Title" + game + "JP", titles);
		}
		GameObject regions = Build.Go("RegionSelect", view);
		Build.Add<SpringPosition>(regions).enabled = false;
		for (int i = 0; i < 5; i++)
		{
			// Region buttons are named 1-based (regionBtn01Set to regionBtn05Set) but send 0-based
			// functions (ClickButton00 to ClickButton04). They are spaced 200 apart, from -400 to
			// 400.
			GameObject region = Build.Button("regionBtn0" + (i + 1) + "Set", regions, view, "ClickButton0" + i);
			region.transform.localPosition = new Vector3(-400f + 200f * i, 0f, 0f);
			Build.Go("StampBase", region);
			GameObject stamps = Build.Go("Stamps", region);
			foreach (string lang in new[] { "JP", "EN" })
			{
				GameObject group = Build.Go(lang, stamps);
				// Every region gets stamp slots for FQ, MP and MQ in both languages, but not for
				// FF.
				foreach (string game in new[] { "FQ", "MP", "MQ" }) Build.Go(game, group);
			}
			GameObject markTitle = Build.Go("ProgressMarkTitle", region);
			Build.Go("ProgressTitleEN", markTitle);
			Build.Go("ProgressTitleJP", markTitle);
			// Four mark groups are created per region, numbered 1 to 4, each with mark 0 and mark
			// 1.
			for (int n = 1; n <= 4; n++)
			{
				GameObject marks = Build.Go("ProgressMarks" + n, region);
				Build.Go("ProgressMark0", marks);
				Build.Go("ProgressMark1", marks);
			}
		}
		GameObject parts = Build.Go("PartSelect", view);
		Build.Add<SpringPosition>(parts).enabled = false;
		for (int i = 0; i < 4; i++)
		{
			// Part buttons send the same ClickButton00 to ClickButton03 names as the first four
			// regions, to the same view.
			GameObject part = Build.Button("Part" + (i + 1) + "BtnSet", parts, view, "ClickButton0" + i);
			Build.Go("ClearMedal", part);
		}
		Build.Label("CharaSelifAreaLabel", view);
		Build.Label("CharaSelifSectionLabel", view);
	}

	static void CreateChangeUserDialog(GameObject root)
	{
		GameObject dialog = Build.Go("CharaChangeDialog", root);
		Build.Add<TitleChangeUserView>(dialog);
		for (int i = 0; i < 3; i++)
		{
			// User0 to User2 send ClickUser0 to ClickUser2 to the dialog, each with a name label
			// and a current mark.
			GameObject user = Build.Button("User" + i, dialog, dialog, "ClickUser" + i);
			Build.Label("NameLabel", user);
			Build.Go("CurrentMark", user);
		}
		Build.Button("CancelBtn", dialog, dialog, "ClickCancel");
	}

	/// <summary>The review prompt: the attention dialog, whose store link passes the parents' gate.</summary>
	static void CreateReviewDialog(GameObject root, GameObject gate)
	{
		GameObject dialog = CreateAttentionDialog();
		dialog.name = "ReviewDialog";
		dialog.transform.parent = root.transform;
		// The gate is set through the redirect's private fields. The help pages set the same
		// switch through its public members.
		Build.Set(dialog.GetComponent<URLredirect>(), "_enableParentalGate", true);
		Build.Set(dialog.GetComponent<URLredirect>(), "_parentalGateRootObject", gate);
	}

	/// <summary>The attention dialog of the link redirect: a text, Yes and No, closed at scale zero.</summary>
	internal static GameObject CreateAttentionDialog()
	{
		GameObject dialog = Build.Go("AttentionDialog");
		// The dialog is closed by a scale of zero on x and y, and its tween starts with both ends
		// at that scale.
		dialog.transform.localScale = new Vector3(0f, 0f, 1f);
		Build.Add<URLredirect>(dialog);
		TweenScale tween = Build.Add<TweenScale>(dialog);
		tween.duration = 0.2f;
		tween.from = tween.to = new Vector3(0f, 0f, 1f);
		Build.Label("AttentionTxtLabel", dialog);
		// Yes and No send to the dialog itself, where the URLredirect added above lives.
		Build.Button("YesBtn", dialog, dialog, "OnClickYes");
		Build.Button("NoBtn", dialog, dialog, "OnClickNo");
		return dialog;
	}

	static void CreateFreeEditionSwitcher()
	{
		GameObject switcherObject = Build.Go("FreeEditionSwitcher");
		// An empty regionBtnPosition child is created before the switcher is added.
		Build.Go("regionBtnPosition", switcherObject);
		Title.TitleSceneFreeEditionSwitcher switcher = Build.Add<Title.TitleSceneFreeEditionSwitcher>(switcherObject);
		Build.Set(switcher, "_prefabLogo", Host.Prefab(() => Build.Go("FreeLogo")));
		Build.Set(switcher, "_prefabBannerDialogRoot", Host.Prefab(() => Build.Go("BannerDialogRootPrefab")));
		// The banner prefab is built by CreateBanner, and each banner in turn gets its own
		// attention-dialog prefab.
		Build.Set(switcher, "_prefabBanner", Host.Prefab(CreateBanner));
	}

	/// <summary>The banner prefab: LinkBanner on its root, the tapped sprite below it.</summary>
	internal static GameObject CreateBanner()
	{
		GameObject root = Build.Go("LinkBanner");
		LinkBanner link = Build.Add<LinkBanner>(root);
		Build.Set(link, "_prefabAttentionDialog", Host.Prefab(CreateAttentionDialog));
		// The banner button sends OnClickBanner to the root that carries LinkBanner. Its sprite is
		// on the button itself.
		GameObject banner = Build.Button("Banner", root, root, "OnClickBanner");
		Build.Add<UISprite>(banner);
		return root;
	}

	public static void RegisterPrefabs()
	{
		// The new-feature dialog's close button names no receiver. Both language texts are created
		// under the dialog.
		Host.RegisterPrefab("TT/NewFeatureDialog", () =>
		{
			GameObject dialog = Build.Go("NewFeatureDialog");
			Build.Button("CloseBtn0", dialog, null, "CloseNewFeatureDialogButtonOnClick");
			Build.Go("NewFeatureEN", dialog);
			Build.Go("NewFeatureJP", dialog);
			return dialog;
		});
		// The gate prefab is registered by path, so the title can load it by name.
		Host.RegisterPrefab("ParentalGate/PGDialog", CreateParentalGate);
	}

	/// <summary>The parental gate: the labels, the digit buttons as direct children, open and close tweens.</summary>
	static GameObject CreateParentalGate()
	{
		GameObject gate = Build.Go("PGDialog");
		Build.Add<PGParentalGate>(gate);
		// The input area is black and the requested number is white. Only the explanation gets
		// fixed text.
		Build.Label("PGInputTextArea", gate).color = Color.black;
		Build.Label("PGRequestNumberTxt", gate).color = Color.white;
		Build.Label("PGExplainTxt", gate, "Please enter the numbers.");
		Build.Add<MeshRenderer>(Build.Go("BGQuad", gate));
		// Ten digit buttons, PGNumBtn0 to PGNumBtn9, are direct children of the gate. Each gets a
		// collider, PGNumberButton and a RageSpline.
		for (int digit = 0; digit < 10; digit++)
		{
			GameObject button = Build.Go("PGNumBtn" + digit, gate);
			Build.Add<BoxCollider>(button);
			Build.Add<PGNumberButton>(button);
			Build.Add<RageSpline>(button);
		}
		Build.Button("CloseBtn", gate, gate, "CloseButtonOnClick");
		GameObject panel = Build.Go("Panel", gate);
		// The panel opens by rising from 800 below to the centre. Only this slide gets the extra
		// true argument.
		TweenPosition open = Build.Slide(panel, new Vector3(0f, -800f, 0f), Vector3.zero, 0.3f, true);
		open.eventReceiver = gate;
		open.callWhenFinished = "TweenFinished";
		// The close slide swaps the open slide's endpoints, so both report TweenFinished to the
		// gate, once in each direction.
		TweenPosition close = Build.Slide(panel, open.to, open.from, 0.3f);
		close.eventReceiver = gate;
		close.callWhenFinished = "TweenFinished";
		return gate;
	}

	/// <summary>The first-run dialog: language, confirmation, passport prompt.</summary>
	public static void CreateSelectLangDialog()
	{
		GameObject dialog = Build.Go("SelectLangDialog");
		Build.Add<TitleInitialSettingView>(dialog);
		TweenScale tween = Build.Add<TweenScale>(dialog);
		// The dialog grows from scale zero on x and y to full size over 0.3 seconds, then calls
		// EndTweenAnimationWithInitDialog.
		tween.from = new Vector3(0f, 0f, 1f);
		tween.to = Vector3.one;
		tween.duration = 0.3f;
		tween.callWhenFinished = "EndTweenAnimationWithInitDialog";
		// Three pages each get a Button00 and a Button01. Every page sends the same two functions
		// to the dialog, whichever page the button is on.
		for (int page = 0; page < 3; page++)
		{
			GameObject assets = Build.Go("page" + page + "Assets", dialog);
			Build.Button("Button00", assets, dialog, "ClickButton00");
			Build.Button("Button01", assets, dialog, "ClickButton01");
		}
	}
}
