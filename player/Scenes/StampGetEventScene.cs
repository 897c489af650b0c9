// The scene "StampGetEvent": the passport open at an area's page with a stamp place for each game (one
// child a language), the hand that presses the stamp, the banner and the guide's line, the back button,
// and the normal edition's feature dialog that the free edition adds.
using UnityEngine;

public static class StampGetEventScene
{
	static readonly string[] areas = { "Asia", "Europa", "Africa", "America", "Oceania" };

	public static void Create()
	{
		GameObject manager = Build.Go("StampSceneManager");
		Build.Add<StampSceneManager>(manager);
		Build.Add<CompleteStampUpdater>(manager);

		GameObject root = Build.Go("StampRoot");
		GameObject root2D = Build.Go("2D", root);
		Build.InterfaceCamera("2DCamera", root2D);
		foreach (string lang in new[] { "JP", "EN" })
		{
			GameObject banner = Build.Go("Banner." + lang, root2D, 0f, 200f);
			Build.Slide(banner, new Vector3(0f, 600f, 0f), new Vector3(0f, 200f, 0f), 0.5f, true);
			banner.SetActive(false);
		}
		GameObject chizuko = Build.Go("Chizuko", root2D, -300f, -200f);
		Build.Slide(chizuko, new Vector3(-1200f, -200f, 0f), new Vector3(-300f, -200f, 0f), 0.5f, true);
		Build.Label("Label", Build.Go("TextBalloon", chizuko));
		chizuko.SetActive(false);
		Build.Button("BackBtn", root2D, manager, "OnClickBackBtn");

		GameObject root3D = Build.Go("3D", root);
		GameObject hand = Build.Go("Hand", root3D, 0f, 100f);
		Press(hand, Vector3.zero, new Vector3(0f, 0f, 30f), manager, "OnFinishPushStampAnimation");
		Press(hand, new Vector3(0f, 0f, 30f), Vector3.zero, manager, "OnFinishStampHandAnimation");
		hand.SetActive(false);
		GameObject passport = Build.Go("Passport", root3D);
		foreach (string area in areas)
		{
			GameObject page = Build.Go(area, passport);
			for (int game = 0; game < 3; game++)
			{
				GameObject stamp = Build.Go(((Stamp.GameCode)game).ToString(), page, -300f + 300f * game, 0f);
				Build.Go("JP", stamp).SetActive(false);
				Build.Go("EN", stamp).SetActive(false);
			}
			page.SetActive(false);
		}
		foreach (string side in new[] { "BackCover", "Prev", "Next" }) Build.Go(side, passport).SetActive(false);

		GameObject bg = Build.Go("BG Root", root);
		Build.Go("CongBack", bg).SetActive(false);

		Passport.StampGetSceneFreeEditionSwitcher switcher = Build.Add<Passport.StampGetSceneFreeEditionSwitcher>(Build.Go("FreeEditionSwitcher"));
		Build.Set(switcher, "_prefabNormalEditionFeature", Host.Prefab(CreateNormalEditionFeature));
	}

	/// <summary>The dialog that tells of the normal edition: it pops in when shown, its close button shrinks and hides it.</summary>
	static GameObject CreateNormalEditionFeature()
	{
		GameObject root = Build.Go("NormalEditionFeature");
		NormalEditionFeatureDialogCloser closer = Build.Add<NormalEditionFeatureDialogCloser>(root);
		GameObject dialog = Build.Go("NormalEditionFeatureDialog", root);
		Build.Set(closer, "_window", dialog);
		TweenScale pop = Build.Add<TweenScale>(dialog);
		pop.from = Vector3.zero;
		pop.to = Vector3.one;
		pop.duration = 0.3f;
		GameObject close = Build.Button("CloseBtn", dialog, root, "OnClickClose");
		Build.Add<CloseBtnAction>(close);
		pop.eventReceiver = close;
		pop.callWhenFinished = "showBtn";
		dialog.SetActive(false);
		return root;
	}

	static void Press(GameObject hand, Vector3 from, Vector3 to, GameObject receiver, string call)
	{
		TweenRotation tween = Build.Add<TweenRotation>(hand);
		tween.from = from;
		tween.to = to;
		tween.duration = 0.3f;
		tween.eventReceiver = receiver;
		tween.callWhenFinished = call;
		tween.enabled = false;
	}
}
