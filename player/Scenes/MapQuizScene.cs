// The scene "MapQuiz" (MQmain on "Scene Manager"). The map, the 2-D panel, the start board and the
// medal row are the map puzzle's (MapPuzzleScene), the result dialog and the answer boards' prefabs
// the flag quiz's (FlagQuizScene); here come the three name buttons under "Selection", the right
// and wrong marks, and the answer board.
using UnityEngine;

public static class MapQuizScene
{
	public static void Create()
	{
		GameObject scene = Build.Go("Scene Manager");
		Build.Add<MQmain>(scene);

		MapPuzzleScene.CreateMap();
		GameObject panel = MapPuzzleScene.Create2D();
		MapPuzzleScene.CreateControls(panel);
		Build.Add<MeshRenderer>(Build.Go("FaderCurtain", panel));
		MapPuzzleScene.CreateStartBoard(panel);
		CreateSelection(panel);
		Mark("ansSignMaru", panel);
		Mark("ansSignBatsu", panel);

		// The answer board rises a little and fades out along the curve.
		GameObject board = Build.Go("ResultBoard", panel, 0f, 0f);
		Build.Add<AnswerAction>(board);
		Build.Slide(board, new Vector3(0f, 0f, -35f), new Vector3(0f, 100f, -35f), 1f);
		TweenAlpha fade = Build.Add<TweenAlpha>(board);
		fade.animationCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.7f, 1f), new Keyframe(1f, 0f));
		fade.enabled = false;

		GameObject bgm = Build.Go("gameBGM");
		Build.Audio(bgm).loop = true;
		Build.Add<gameBGM>(bgm);

		FlagQuizScene.CreateResultDialog();
		GameObject.Find("MessageDlg").transform.position = panel.transform.position;
	}

	/// <summary>The answer panel: below the screen until it slides up ([0]) and down ([1]); three name buttons left to right.</summary>
	static void CreateSelection(GameObject panel)
	{
		GameObject selection = Build.Go("Selection", panel, 0f, -700f);
		Build.Slide(selection, new Vector3(0f, -700f, -20f), new Vector3(0f, -330f, -20f), 1f);
		Build.Slide(selection, new Vector3(0f, -330f, -20f), new Vector3(0f, -700f, -20f), 1f);
		UIFont font = Build.Add<UIFont>(Build.Go("Font", selection));
		for (int i = 0; i < 3; i++)
		{
			GameObject button = Build.Go("SelectButton" + i, selection, -400f + 400f * i, 0f);
			Build.Add<BoxCollider>(button).size = new Vector3(360f, 140f, 1f);
			UILabel label = Build.Label("SelectLabel", button);
			label.font = font;
			label.lineWidth = 320;
			Build.Add<RageSpline>(Build.Go("<Path1>", button));
		}
		Build.Audio(Build.Go("MaruSound", selection));
		Build.Audio(Build.Go("BatsuSound", selection));
		Build.Audio(Build.Go("countryName", selection));
	}

	/// <summary>A mark template, unseen (scale 0) until its copy's tween grows it.</summary>
	static void Mark(string name, GameObject panel)
	{
		GameObject mark = Build.Go(name, panel);
		mark.transform.localScale = Vector3.zero;
		TweenScale grow = Build.Add<TweenScale>(mark);
		grow.from = Vector3.zero;
		grow.duration = 0.3f;
		grow.enabled = false;
	}
}
