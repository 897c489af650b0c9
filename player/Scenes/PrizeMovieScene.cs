// The scene "PrizeMovie": the spinning disc with the user's name on each area's side, the back
// screen, and the banner that shows outside the movie event.
using UnityEngine;

public static class PrizeMovieScene
{
	public static void Create()
	{
		GameObject root = Build.Go("2D");
		Build.InterfaceCamera("Camera", root);
		Build.Go("ScreenBack", root);

		GameObject discCase = Build.Go("DVDCase", root);
		TweenRotation spin = Build.Add<TweenRotation>(discCase);
		spin.to = new Vector3(0f, 360f, 0f);
		spin.duration = 2f;
		spin.style = UITweener.Style.Loop;
		spin.enabled = false;
		GameObject disc = Build.Button("DVD", discCase, null, "TapDvdAnimeStart");
		foreach (CountryArea area in System.Enum.GetValues(typeof(CountryArea)))
		{
			if (area == CountryArea.None) continue;
			GameObject side = Build.Go(area.ToString(), disc);
			Build.Label("MVNameLabel", Build.Go(area + "_Close", side));
			Build.Label("MVNameLabel", Build.Go(area + "_Open", side));
		}
		Build.Anim(disc, "MVTapDvd");
		Build.Add<TapDvd>(disc);
		Build.Add<DVD>(disc);

		GameObject banner = Build.Go("BannerSet", root);
		Build.Go("Banner", banner);
		Build.Add<PrizeMovie.PrizeMovieBannerEnable>(banner);

		Build.Add<backToTitle>(Build.Button("BackButton", root, null, "pressBackButton"));
	}
}
