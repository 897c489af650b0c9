// The scene "FlagFlash" (the flag flash cards) and its additive settings scene "FFSettings".
using UnityEngine;

public static class FlagFlashScene
{
	/// <summary>
	/// Distance in root-local pixels where a card waits on the right before sliding in, and where
	/// it ends up on the left after sliding out. At a 16:9 aspect the visible half-width is 384 ×
	/// 16/9 ≈ 683 units, so 1500 is well past either edge.
	/// </summary>
	const float OffStage = 1500f;

	public static void Create()
	{
		// The root is an NGUI root: local units are pixels of a 768-high screen.
		GameObject root = Build.Go("2D");
		// The camera below has orthographic size 1, so it sees 2 world units of height. Scaling
		// the root by 2/768 makes those 2 units equal 768 local units. For example, a child at
		// local y 384 sits at world y 1, the top edge.
		root.transform.localScale = Vector3.one * (2f / 768f);
		Build.Add<FFSceneObject>(root);
		GameObject cameraObject = Build.Go("GUI Camera", root);
		// This z is in root-local units, so the world offset is about -2.6 (-1000 × 2/768). That
		// still keeps the camera in front of the children at z 0.
		cameraObject.transform.localPosition = new Vector3(0f, 0f, -1000f);
		Camera camera = Build.Add<Camera>(cameraObject);
		camera.orthographic = true;
		// Together with the root scale above, this size is what makes one local unit one pixel of
		// the 768-high screen.
		camera.orthographicSize = 1f;

		// The font is built once through Host.Prefab and handed to both card dialogs, so all four
		// name labels share the same UIFont.
		UIFont font = Host.Prefab(() => Build.Add<UIFont>(Build.Go("FFFont")).gameObject).GetComponent<UIFont>();
		// Two identical card dialogs are built, named CountryFlagDialog0 and CountryFlagDialog1.
		for (int i = 0; i < 2; i++) CreateFlagDialog(root, i, font);

		CreateFader(root);

		GameObject dialogs = Build.Go("MessageDlg", root);
		// Each button array has three entries, matching Btn0 to Btn2 from CreateMessageDialog. A
		// null entry gives that button no key, so the start dialog keys only its middle button.
		GameObject start = CreateMessageDialog("StartDlg", dialogs, "FF_StartTitle", "FF_StartInfo", "FF_StartDetail", new[] { null, "FF_BtnStart", null });
		Build.Set(start.GetComponent<MessageDialog>(), "_settingButtonKey", "FF_BtnSettings");
		// This must follow CreateMessageDialog, because FFDialogSet only exists after that call.
		// If Transform.Find returned null here, reading .gameObject would throw.
		GameObject settings = Build.Go("BtnSettings", start.transform.Find("FFDialogSet").gameObject);
		Build.Add<BoxCollider>(settings);
		Build.Add<FFSettingsButton>(settings);
		Build.LocalizedLabel("Label", settings, null);
		// The end dialog keys the outer buttons, Btn0 and Btn2, and passes no detail key.
		CreateMessageDialog("EndDlg", dialogs, "FF_EndTitle", "FF_EndInfo", null, new[] { "FF_BtnAgain", null, "FF_BtnBack" });

		// The alert at the last card in manual mode.
		Build.Go("Kokkie", root).SetActive(false);

		GameObject back = Build.Button("BackButton", Build.Go("Anchor - Control Back", Build.Go("Control Panel", root)), null, "pressBackButton");
		Build.Add<backToTitle>(back);

		// The manager sits on its own root object, outside the 2D hierarchy, and is added after
		// everything it sits beside has been built.
		Build.Add<FFSceneManager>(Build.Go("FFSceneManager"));
	}

	/// <summary>A card: the flag slides in and out on flashCard, the name panel fades in and out.</summary>
	static void CreateFlagDialog(GameObject root, int index, UIFont font)
	{
		GameObject dialog = Build.Go("CountryFlagDialog" + index, root);
		Build.Add<FFCountryFlagDialog>(dialog);
		// The card is created at OffStage, the same point its appear slide starts from, so it is
		// already out of view before that slide first plays.
		GameObject card = Build.Go("flashCard", dialog, OffStage);
		// This appear slide is added first, making it the card's first TweenPosition. It is the
		// only one of the two that reports back to the dialog.
		TweenPosition appear = Build.Slide(card, new Vector3(OffStage, 0f, 0f), Vector3.zero, 0.5f);
		appear.eventReceiver = dialog;
		appear.callWhenFinished = "OnAppearedDialog";
		// This second slide carries the card from the centre to the left. It has no callback.
		Build.Slide(card, Vector3.zero, new Vector3(-OffStage, 0f, 0f), 0.5f);
		GameObject flag = Build.Go("Flag", card);
		Build.Add<FFDialogFlag>(flag);
		Build.Add<UISprite>(Build.Go("FlagImg", flag));

		GameObject names = Build.Go("CountryNameDialog", dialog, 0f, -250f);
		// Two alpha tweens are added to the name panel. With to = 1, from becomes 0 and the panel
		// fades in; with to = 0, from becomes 1 and it fades out. Both start disabled, so neither
		// plays until it is enabled.
		foreach (float to in new[] { 1f, 0f })
		{
			FFCountryNameAlaphaTween fade = Build.Add<FFCountryNameAlaphaTween>(names);
			fade.from = 1f - to;
			fade.to = to;
			fade.enabled = false;
		}
		Build.Add<RageSpline>(Build.Go("NameBalloon", names));
		// The short name gets a 600-pixel line width and the full name 800. LabelShrink is added
		// to both.
		NameLabel("FFCountryNameLabel", names, font, 600);
		NameLabel("FFFullCountryNameLabel", names, font, 800);
	}

	/// <summary>The screen that FFFaderScreen fades, shared by the scenes that fade with it.</summary>
	internal static void CreateFader(GameObject parent)
	{
		GameObject fader = Build.Go("FaderScreen", parent);
		Build.Add<MeshFilter>(fader);
		Build.Add<MeshRenderer>(fader);
		Build.Add<FFFaderScreen>(fader);
	}

	static void NameLabel(string name, GameObject parent, UIFont font, int lineWidth)
	{
		UILabel label = Build.Label(name, parent);
		label.font = font;
		label.lineWidth = lineWidth;
		// A uniform scale of 40 in this pixel space sets the label's glyph height.
		label.transform.localScale = new Vector3(40f, 40f, 1f);
		Build.Add<LabelShrink>(label.gameObject);
	}

	/// <summary>A MessageDialog that slides down into view and back up, with its labels and buttons.</summary>
	static GameObject CreateMessageDialog(string name, GameObject parent, string caption, string message, string detail, string[] buttons)
	{
		// This point is 800 pixels above centre, past the top edge at 384, so the dialog is out of
		// view there.
		Vector3 hidden = new Vector3(0f, 800f, 0f);
		// The dialog starts at its hidden point, which is where its appear slide begins.
		GameObject dialog = Build.Go(name, parent, hidden.x, hidden.y);
		MessageDialog messageDialog = Build.Add<MessageDialog>(dialog);
		Build.Set(messageDialog, "_captionKey", caption);
		Build.Set(messageDialog, "_messageKey", message);
		Build.Set(messageDialog, "_detailMessageKey", detail);
		Build.Set(messageDialog, "_buttonKey", buttons);
		TweenPosition appear = Build.Slide(dialog, hidden, Vector3.zero, 0.5f);
		appear.eventReceiver = dialog;
		appear.callWhenFinished = "OnFinishedApear";
		// The reverse slide goes from the centre back up to hidden. It reports OnFinishedDisapear,
		// while the appear slide reports OnFinishedApear.
		TweenPosition disappear = Build.Slide(dialog, Vector3.zero, hidden, 0.5f);
		disappear.eventReceiver = dialog;
		disappear.callWhenFinished = "OnFinishedDisapear";

		GameObject set = Build.Go("FFDialogSet", dialog);
		Build.LocalizedLabel("FFStartTitleTxtLabel", set, null);
		Build.LocalizedLabel("FFStartInfoTxtLabel", set, null);
		// Btn0 to Btn2 send OnClick0 to OnClick2 to the dialog. Each index matches the entry of
		// the same position in the buttons array.
		for (int i = 0; i < 3; i++) Build.LocalizedLabel("Label", Build.Button("Btn" + i, set, dialog, "OnClick" + i), null);
		// Every message dialog gets its own Kokkie with a speech-balloon label. It is built
		// inactive.
		GameObject kokkie = Build.Go("Kokkie", dialog);
		Build.LocalizedLabel("SelifBalloonTxtLabel", Build.Go("FFSelifBalloon1", kokkie), null);
		kokkie.SetActive(false);
		return dialog;
	}


	/// <summary>
	/// In each row, the first name is the group object and the remaining names are its buttons. The
	/// speed row therefore has three buttons and the others two.
	/// </summary>
	static readonly string[][] settingGroups =
	{
		new[] { "ShowBtns", "ShowOnBtn", "ShowOffBtn" },
		new[] { "OrderBtns", "RandomBtn", "InOrderBtn" },
		new[] { "ProgressionBtns", "ProgressionAutoBtn", "ProgressionManuBtn" },
		new[] { "ReadBtns", "ReadOnBtn", "ReadOffBtn" },
		new[] { "SpeedBtns", "SpeedFastBtn", "SpeedNormalBtn", "SpeedSlowBtn" },
	};

	/// <summary>The settings: a panel under FFSettingsRoot with five radio groups and the close button.</summary>
	public static void CreateSettings()
	{
		GameObject panel = Build.Go("SettingsPanel", Build.Go("FFSettingsRoot"));
		Build.Add<FFSettingManager>(panel);
		foreach (string[] names in settingGroups)
		{
			GameObject group = Build.Go(names[0], panel);
			for (int i = 1; i < names.Length; i++)
			{
				GameObject button = Build.Go(names[i], group);
				Build.Add<BoxCollider>(button);
				UICheckbox checkbox = Build.Add<UICheckbox>(button);
				checkbox.startsChecked = false;
				// Pointing every checkbox of a row at the same group transform makes them NGUI
				// radio buttons, so checking one unchecks the others in that row only. None starts
				// checked, and all of them report to the panel.
				checkbox.radioButtonRoot = group.transform;
				checkbox.eventReceiver = panel;
				Build.Label("Checkmark", button, "(checked)");
			}
		}
		// The close button sits directly under the panel, outside the five groups.
		GameObject close = Build.Go("CloseBtn", panel);
		Build.Add<BoxCollider>(close);
		Build.Add<FFSettingsCloseButton>(close);
	}
}
