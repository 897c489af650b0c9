// The scene "Passport": the 3D passport booklet with its pages, the 2D guide (Chizuko), the page-turn
// buttons and the popup pages that make or change the passport.
using UnityEngine;

public static class PassportScene
{
	public static void Create()
	{
		GameObject manager = Build.Go("PassportSceneManager");
		// The manager is created first so the start button further down can target it.
		Build.Add<PassportSceneManager>(manager);

		GameObject root3D = Build.Go("3D");
		GameObject camera3D = Build.Go("3D Camera", root3D);
		// The 3D camera sits 10 units in front of the booklet and is left inactive when the build
		// finishes.
		camera3D.transform.localPosition = new Vector3(0f, 0f, -10f);
		Camera camera = Build.Add<Camera>(camera3D);
		camera3D.SetActive(false);
		GameObject passport = Build.Go("Passport", root3D);
		Build.Add<PassportDialog>(passport);
		// Page0 at z -3 is nearest to the camera at -10, then Page1 at -2 and Page2 at -1. Page3
		// stays at the default 0, furthest back.
		Build.Go("Page0", passport).transform.localPosition = new Vector3(0f, 0f, -3f);
		GameObject page1 = Build.Go("Page1", passport);
		page1.transform.localPosition = new Vector3(0f, 0f, -2f);
		GameObject front = Build.Go("Front", page1);
		GameObject contents = Build.Go("Contents", front);
		Build.LocalizedLabel("GenderLabel", contents, "PP_GenderBoy");
		Build.Label("NameLabel", contents);
		CreatePhotoFrame(contents);
		// The change button sends OnClickChange to the passport's PassportDialog and starts
		// inactive.
		GameObject change = Build.Button("changeBtn", front, passport, "OnClickChange");
		Build.LocalizedLabel("BtnLabel", change, "PP_BtnCreate");
		change.SetActive(false);
		Build.Go("Back", page1);
		Build.Go("Page2", passport).transform.localPosition = new Vector3(0f, 0f, -1f);
		GameObject page3 = Build.Go("Page3", passport);
		Build.Go("Front", page3);
		Build.Go("Back", page3);

		GameObject root2D = Build.Go("2D");
		// One unit a screen pixel, the centre of the screen at the origin: the crop page's drag
		// compares this camera's world points with the guide's local position.
		GameObject camera2D = Build.Go("2D Camera", root2D);
		Camera camera2 = Build.Add<Camera>(camera2D);
		camera2.orthographic = true;
		// Half the screen height as orthographic size makes one world unit one screen pixel. For
		// example, a 768-high screen gives size 384.
		camera2.orthographicSize = Screen.height * 0.5f;
		GameObject back = Build.Button("BackButton", root2D, null, "pressBackButton");
		Build.Add<backToTitle>(back);

		GameObject pageTurnObject = Build.Go("PageTurn", root2D);
		PassportPageTurn pageTurn = Build.Add<PassportPageTurn>(pageTurnObject);
		// The page turner is given the 3D camera, which is inactive at this point.
		Build.Set(pageTurn, "_camera", camera);
		Build.Button("NextBtn", pageTurnObject, pageTurnObject, "OnClickNextPage");
		Build.Button("PrevBtn", pageTurnObject, pageTurnObject, "OnClickPrevPage");

		GameObject chizukoObject = Build.Go("Chizuko", root2D);
		Chizuko chizuko = Build.Add<Chizuko>(chizukoObject);
		GameObject balloon = Build.Go("Balloon", chizukoObject);
		// The balloon and its label are handed to Chizuko's private fields. The label is created
		// inside the balloon.
		Build.Set(chizuko, "_balloon", balloon);
		Build.Set(chizuko, "_label", Build.Label("Label", balloon));
		Build.Button("StartGameBtn", chizukoObject, manager, "OnClickStartGame").SetActive(false);

		GameObject popup = Build.Go("Popup", root2D);
		Build.Button("CloseBtn", popup, passport, "OnCancelChangePassport");
		GameObject pages = Build.Go("contents", popup);
		CreatePage0(pages);
		// The colour page's three buttons send their functions to the page itself, as every
		// Buttons call does.
		Buttons(Page<PassportPopupPage1>(pages, 1), "BlueBtn", "OnClickBlue", "PinkBtn", "OnClickPink", "WhiteBtn", "OnClickWhite");
		GameObject page2 = Page<PassportPopupPage2>(pages, 2);
		GameObject tranks = Build.Go("Tranks", page2);
		// One trunk is created per colour: White, Blue and Pink.
		foreach (string color in new[] { "White", "Blue", "Pink" }) Build.Go("Trank" + color, tranks);
		Buttons(page2, "YesBtn", "OnClickYes", "NoBtn", "OnClickNo");
		Buttons(Page<PassportPopupPage3>(pages, 3), "TakeBtn", "OnClickTake", "LaterBtn", "OnClickLater");
		GameObject page4 = Page<PassportPopupPage4>(pages, 4);
		CreateCameraCanvas(page4);
		Buttons(page4, "BtnSwitch", "OnClickSwitchCamera", "OKBtn", "OnClickOK", "CancelBtn", "OnClickCancel");
		GameObject page5 = Page<PassportPopupPage5>(pages, 5);
		CreatePhotoFrame(page5);
		Buttons(page5, "YesBtn", "OnClickYes", "NoBtn", "OnClickNo");
		GameObject page6 = Page<PassportPopupPage6>(pages, 6);
		Build.LocalizedLabel("CaseColorLabel", page6, "PP_White");
		Build.LocalizedLabel("GenderLabel", page6, "PP_Boy");
		Build.Label("NameLabel", page6);
		CreatePhotoFrame(page6);
		Buttons(page6, "YesBtn", "OnClickYes", "NoBtn", "OnClickNo");
		GameObject page7 = Page<PassportCropPage>(pages, 7);
		// The crop page gets the pixel-scaled 2D camera. Its drag depends on the
		// one-unit-per-pixel setup above.
		Build.Set(page7.GetComponent<PassportCropPage>(), "_camera", camera2);
		CreateCameraCanvas(page7);
		Buttons(page7, "OKBtn", "OnClickOK", "CancelBtn", "OnClickCancel");
		// Page numbers jump from 7 to 10, so the page objects are named page0 to page7, page10 and
		// page11.
		Buttons(Page<PassportPopupPage10>(pages, 10), "FixBtn", "OnClickLeave", "StartOverBtn", "OnClickNotLeave");
		Buttons(Page<PassportPopupPage11>(pages, 11), "YesBtn", "OnClickYes", "NoBtn", "OnClickNo");
		// The popup is turned off only after all its pages are built.
		popup.SetActive(false);

		Build.Add<Passport.PassportSceneFreeEditionSwitcher>(Build.Go("FreeEditionSwitcher"));
	}

	static GameObject Page<T>(GameObject pages, int number) where T : Component
	{
		GameObject page = Build.Go("page" + number, pages);
		Build.Add<T>(page);
		// Every popup page starts inactive.
		page.SetActive(false);
		return page;
	}

	static void Buttons(GameObject page, params string[] namesAndFunctions)
	{
		// The arguments alternate between a button name and the function it sends to the page. An
		// odd count makes the last name read past the end of the array and throw.
		for (int i = 0; i < namesAndFunctions.Length; i += 2) Build.Button(namesAndFunctions[i], page, page, namesAndFunctions[i + 1]);
	}

	/// <summary>Name and gender: the gender buttons with the frame that marks the choice, the name field.</summary>
	static void CreatePage0(GameObject pages)
	{
		GameObject page = Page<PassportPopupPage0>(pages, 0);
		// The gender buttons sit 100 pixels either side of centre, below the middle, and send
		// their choice to the page.
		Build.Button("GenderBtnM", page, page, "OnClickMale", -100f, -100f);
		Build.Button("GenderBtnF", page, page, "OnClickFemale", 100f, -100f);
		GameObject frame = Build.Go("GenderSelectFrame", page);
		// The selection frame's tween stays disabled, with a duration of 0.2.
		TweenPosition tween = Build.Add<TweenPosition>(frame);
		tween.duration = 0.2f;
		tween.enabled = false;
		GameObject nameValue = Build.Go("NameValue", page, 0f, 100f);
		Build.Add<BoxCollider>(nameValue);
		Build.Add<UILabel>(nameValue);
		// The name field sends OnSubmitName to its page.
		UIInput input = Build.Add<UIInput>(nameValue);
		input.eventReceiver = page;
		input.functionName = "OnSubmitName";
		Build.Button("OKBtn", page, page, "OnOK");
	}

	/// <summary>The picture of the camera or of the shot (at most 640x360 on screen) and the crop guide.</summary>
	static void CreateCameraCanvas(GameObject page)
	{
		GameObject canvas = Build.Go("CameraCanvas", page);
		// A uniform scale of 640 by 360 sizes the canvas in the 2D camera's pixel units.
		canvas.transform.localScale = new Vector3(640f, 360f, 1f);
		Build.Add<MeshRenderer>(canvas);
		// At z -1, the guide lies in front of the canvas.
		Build.Go("PhotoGuide", page).transform.localPosition = new Vector3(0f, 0f, -1f);
	}

	static void CreatePhotoFrame(GameObject parent)
	{
		GameObject frame = Build.Go("PhotoFrame", parent);
		// This frame is built three times: on passport page 1 and on popup pages 5 and 6.
		Build.Add<PhotoFrame>(frame);
		Build.Go("DefaultPhotoEN", frame);
		Build.Go("DefaultPhotoJP", frame);
		GameObject photo = Build.Go("Photo", frame);
		Build.Add<UITexture>(photo);
		// The photo starts inactive, leaving the two default pictures in the frame.
		photo.SetActive(false);
	}
}
