// The scene "FlagQuiz", its additive result dialog "FlagQuiz#ResultDialog" (the map quiz loads it
// too), and the prefabs that the quiz loads: the correct and incorrect boards.
using UnityEngine;

public static class FlagQuizScene
{
	public static void Create()
	{
		// The font is created first through Host.Prefab and shared by the three selection labels.
		UIFont font = Host.Prefab(() => Build.Add<UIFont>(Build.Go("Font")).gameObject).GetComponent<UIFont>();
		GameObject root = Build.Go("2D");
		Build.Add<FQSceneObject>(root);
		Build.InterfaceCamera("GUI Camera", root);

		// The manager object is created early so the hide tween below can name it as its receiver.
		// Its components are only added at the end.
		GameObject manager = Build.Go("FQSceneManager");

		// The selection slides out (hide, [1], which calls back) and in again (show, [0]).
		GameObject selection = Build.Go("Selection", root, 0f, -250f);
		// The show slide rises from -500 to -250. The selection is created already at -250, its
		// shown point.
		TweenPosition show = Build.Slide(selection, new Vector3(0f, -500f, 0f), new Vector3(0f, -250f, 0f), 0.3f);
		// The hide slide reuses the show slide's endpoints swapped, so it runs from -250 back down
		// to -500. Changing the show points moves both slides.
		TweenPosition hide = Build.Slide(selection, show.to, show.from, 0.3f);
		hide.eventReceiver = manager;
		hide.callWhenFinished = "OnHideSelection";
		for (int i = 0; i < 3; i++)
		{
			// The x positions are -300 + 300·i, giving -300, 0 and 300 for the three buttons.
			GameObject button = Build.Go("SelectButton" + i, selection, -300f + 300f * i);
			Build.Add<BoxCollider>(button);
			Build.Add<FQSelection>(button);
			UILabel label = Build.Label("SelectLabel", button);
			label.font = font;
			label.lineWidth = 280;
			Build.Add<LabelShrink>(label.gameObject);
		}

		for (int i = 0; i < 2; i++)
		{
			// Dialog 0 starts centred at x 0 and dialog 1 starts at 1500, the point its appear
			// slide comes from. Both sit 80 pixels up.
			GameObject dialog = Build.Go("CountryFlagDialog" + i, root, i == 0 ? 0f : 1500f, 80f);
			Build.Add<FQCountryFlagDialog>(dialog);
			TweenPosition appear = Build.Slide(dialog, new Vector3(1500f, 80f, 0f), new Vector3(0f, 80f, 0f), 0.5f);
			appear.eventReceiver = dialog;
			appear.callWhenFinished = "OnAppearedDialog";
			// The exit slide starts from the appear slide's end, (0, 80), and leaves to x -1500 at
			// the same height.
			Build.Slide(dialog, appear.to, new Vector3(-1500f, 80f, 0f), 0.5f);
			GameObject flag = Build.Go("Flag", Build.Go("flashCard", dialog));
			Build.Add<FFDialogFlag>(flag);
			Build.Add<UISprite>(Build.Go("FlagImg", flag));
		}

		// The quiz uses the same fader that the flash cards build.
		FlagFlashScene.CreateFader(root);

		GameObject medals = Build.Go("ClearMedalsArea", root, 0f, 300f);
		Build.Add<FQClearMedal>(medals);
		for (int i = 0; i < 15; i++)
		{
			// The fifteen medals are spaced 60 apart from -420 to 420 (i = 14 gives -420 + 840).
			GameObject medal = Build.Go("ClearMedal" + i, medals, -420f + 60f * i);
			Build.Go("ClearMedalBack", medal);
			// The good and bad faces start inactive, so only each medal's back shows at first.
			Build.Go("ClearMedalGood", medal).SetActive(false);
			Build.Go("ClearMedalBad", medal).SetActive(false);
		}
		// The guide starts at -420, over the first medal. Its tween stays disabled, with a
		// duration of 0.3.
		TweenPosition guide = Build.Add<TweenPosition>(Build.Go("ClearMedalGide", medals, -420f));
		guide.duration = 0.3f;
		guide.enabled = false;

		// The boards copy the template tweens of ResultTextTween.
		GameObject template = Build.Go("ResultTextTween", Build.Go("ResultBoard", root));
		// The template fades from 1 to 0 over one second, while the slide below lifts it 40 pixels
		// in the same second. Its z stays at -0.5 throughout.
		TweenAlpha fade = Build.Add<TweenAlpha>(template);
		fade.from = 1f;
		fade.to = 0f;
		fade.duration = 1f;
		fade.enabled = false;
		Build.Slide(template, new Vector3(0f, 0f, -0.5f), new Vector3(0f, 40f, -0.5f), 1f);

		GameObject back = Build.Button("BackButton", Build.Go("Anchor - Control Back", Build.Go("Control Panel", root)), null, "pressBackButton");
		Build.Add<backToTitle>(back);

		// The manager comes last: its Awake looks up everything above.
		Build.Add<FQSceneManager>(manager);
		// FQAnswerAction shares the manager object and gets the two sign prefabs in order: index 0
		// is the correct sign and index 1 the incorrect one.
		FQAnswerAction answer = Build.Add<FQAnswerAction>(manager);
		Build.Set(answer, "_prefAnswerSign", new GameObject[] {
			Host.Prefab(() => Build.Go("AnswerSignCorrect")),
			Host.Prefab(() => Build.Go("AnswerSignIncorrect")),
		});
		Build.Add<FQDebug>(manager);
	}

	/// <summary>
	/// The result dialog: one medal slot per question (14), the titles, the all-correct texts and
	/// the count message, the confetti, the back button and the reward button.
	/// </summary>
	public static void CreateResultDialog()
	{
		// The dialog starts 1500 above centre, which is where its appear slide begins.
		GameObject dialog = Build.Go("ResultDialog", Build.Go("MessageDlg"), 0f, 1500f);
		Build.Audio(dialog);
		TweenPosition appear = Build.Slide(dialog, new Vector3(0f, 1500f, 0f), Vector3.zero, 0.5f);
		appear.eventReceiver = dialog;
		appear.callWhenFinished = "OnAppeared";
		Build.Add<ResultDialog>(dialog);
		for (int i = 0; i < 14; i++)
		{
			// The fourteen slots are spaced 60 apart from -390 to 390, so the row stays centred
			// with one medal fewer than the quiz strip.
			GameObject medal = Build.Go("ClearMedal" + i, dialog, -390f + 60f * i);
			Build.Go("ClearMedalBack", medal);
			// Each face gets its own disabled pop tween from scale zero to one over 0.3 seconds.
			foreach (string face in new[] { "ClearMedalBad", "ClearMedalGood" })
			{
				TweenScale pop = Build.Add<TweenScale>(Build.Go(face, medal));
				pop.from = Vector3.zero;
				pop.to = Vector3.one;
				pop.duration = 0.3f;
				pop.enabled = false;
			}
		}
		Build.Go("ResultTitleJP", dialog);
		Build.Go("ResultTitleEN", dialog);
		GameObject text = Build.Go("AllCorrectTxt", dialog);
		TweenScale grow = Build.Add<TweenScale>(text);
		grow.from = Vector3.zero;
		grow.to = Vector3.one;
		grow.duration = 0.3f;
		grow.enabled = false;
		// The label under AllCorrectTxt is keyed RD_ResultMessageNCorrect and grows with its
		// parent's scale tween.
		Build.LocalizedLabel("ResultTextLabel", text, "RD_ResultMessageNCorrect");
		Build.Go("AllCorrectTxtJP", text);
		Build.Go("AllCorrectTxtEN", text);
		Build.Go("Kamifubuki Particle", dialog);
		Build.Add<backToTitle>(Build.Button("BackBtn", dialog, null, "pressBackButton"));
		// The reward button sends OnClickPresentGetBtn with no receiver given, unlike the back
		// button, which also gets backToTitle.
		Build.Button("CommonBtn0L", Build.Go("rewardButtonSet", dialog), null, "OnClickPresentGetBtn");
	}

	public static void RegisterPrefabs()
	{
		foreach (string board in new[] { "CorrectTxtJP", "CorrectTxtEN", "IncorrectTxtJP", "IncorrectTxtEN" })
		{
			// Copying the loop value into a local gives each registered lambda its own name, so
			// each prefab is built under its own board name.
			string name = board;
			Host.RegisterPrefab("BillboardText/" + name, () =>
			{
				GameObject go = Build.Go(name);
				Build.Add<UIPanel>(go);
				return go;
			});
		}
	}
}
