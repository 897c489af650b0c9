/*
 * Plays the map puzzle by dragging the piece on the tray. The test follows each piece through the
 * country name label and checks the map colour, stickers, saved progress and the stamp scene
 * reached at the end. Host.SceneLoaded records scene names so the sticker event can be detected
 * mid-game. One test instead builds Farseer bodies directly, to check that the respawner resets a
 * body that touches it.
 */
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using UnityEngine;
using Xunit;

public class MapPuzzleTests : GameTest
{
	/// <summary>
	/// The fill a country takes once its piece is placed; an unplaced country stays white.
	/// </summary>
	static readonly Color clearColor = new Color(0.718f, 0.788f, 0f, 1f);

	static GameObject Piece() { return GameObject.Find("2D/Pieces/selectedPuzzlePiece"); }

	/// <summary>Grabs the piece on the tray, drags it to the place (a path or a screen point) and lets it go.</summary>
	static void Drag(string to)
	{
		// Scenes.Drag returns null when the drag went through.
		Assert.Null(Scenes.Drag("2D/MPPieceBase", to));
	}

	/// <summary>Plays until a new piece rests on the tray, and gives the code of its country.</summary>
	static string NextPiece(GameObject previous)
	{
		// The piece must be a different object from previous, so the old piece still fading out is
		// not mistaken for the new one; previous is null before the first piece.
		Assert.True(Host.RunUntil(() => Piece() != null && !ReferenceEquals(Piece(), previous), 20f), "no piece dealt");
		Host.Wait(0.5f);
		string name = Text("MPCountryNameLabel");
		// Searches country IDs from 0 upward for the name on the label. The first match gives the
		// code.
		for (int id = 0; ; id++)
		{
			Country country = CountriesInfo.SharedInstance.GetCountryWithID(id);
			if (country.countryName == name) return country.countryCode;
		}
	}

	static Color MapColor(string code)
	{
		return GameObject.Find("mapBase/Pieces/" + code + "/shape").GetComponent<RageSpline>().fillColor1;
	}

	static UserSettings Saved() { return new UserSettings(SharedSettings.common.loginUserID); }

	[Fact]
	public void OceaniaPlacedPieceByPieceWithItsStickersAndStamp()
	{
		MPContext.area = CountryArea.Oceania;
		List<string> loaded = new List<string>();
		Host.SceneLoaded += loaded.Add;
		Start("MapPuzzle");
		string code = NextPiece(null);
		Vector3 tray = Piece().transform.localPosition;
		// On a fresh start the continue dialog is not shown, so a tap on its Yes button gets this
		// message instead of reaching it.
		Assert.Equal("no camera shows 2D/MPDialogAssets/MPDialog/YesBtn", Scenes.Tap("2D/MPDialogAssets/MPDialog/YesBtn"));

		// Dropped at a screen point away from its place, the piece returns to exactly its tray
		// position and the map stays white.
		Drag("812,584");
		Host.Wait(1f);
		Assert.Equal(tray, Piece().transform.localPosition);
		Assert.Equal(Color.white, MapColor(code));

		List<string> placed = new List<string>();
		while (true)
		{
			GameObject piece = Piece();
			// Cleared on every pass so that only scenes loaded since this drop count.
			loaded.Clear();
			Drag("2D/Pieces");
			placed.Add(code);
			// Only these two pieces trigger the sticker event in this run. It loads SuiteCase,
			// stores the sticker, shows its name, and ends with Back.
			if (code == "AUS" || code == "NZL")
			{
				Assert.True(Host.RunUntil(() => loaded.Contains("SuiteCase"), 10f));
				Assert.Equal(code, SCContext.nowCountryCode);
				Assert.Equal(SCContext.startingMode.getEvent, SCContext.launch);
				Assert.True(Saved().sticker.existsCountryIdInStcikers(CountriesInfo.SharedInstance.GetCountryWithCode(code).countryNumber));
				GameObject name = null;	// the guide names the new sticker, then Back ends the event
				Assert.True(Host.RunUntil(() => (name = GameObject.Find("ChizukoSelif/SelifLabels0/stickerNameLabel")) != null && name.GetComponent<UILabel>().text != "", 10f));
				Assert.Equal(CountriesInfo.SharedInstance.GetCountryWithCode(code).sticker, name.GetComponent<UILabel>().text);
				Tap("StickerAsset/2D/buttons/BackGameBtn");
			}
			Assert.True(Host.RunUntil(() => Piece() == null, 10f), "the piece stayed");
			Assert.Equal(clearColor, MapColor(code));
			// If no new piece appears within 3 seconds, the area is taken as finished.
			if (Host.RunUntil(() => Piece() != null, 3f)) code = NextPiece(piece);
			else break;
		}
		// Every part-1 country that has a piece must have been placed exactly once.
		Assert.Equal(CountriesInfo.SharedInstance.GetCountriesWithArea(CountryArea.Oceania, 1).FindAll(c => c.isPieceExists).Count, placed.Count);
		Assert.Contains("AUS", placed);
		Host.SceneLoaded -= loaded.Add;
		WaitForScene("StampGetEvent");
		Assert.Equal(UserSettings.MapPuzzle.ProgressStatus.Accomplished, Saved().mapPuzzle.CategoryProgressStatus(UserSettings.MapPuzzle.ProgressCategory.ALL_OCEANIA));
		Assert.Equal(CountryArea.Oceania, Stamp.StampEventLoader.recentCountryArea);
		Assert.Equal(Stamp.GameCode.MP, Stamp.StampEventLoader.recentGameCode);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OnAWideScreenThePieceIsDealtAndSentBackToTheTray()
	{
		// Screen is static and shared by every test, so the finally block restores 1024 by 768
		// even if an assert fails.
		Screen.width = 1280;
		Screen.height = 720;
		try
		{
			MPContext.area = CountryArea.Oceania;
			Start("MapPuzzle");
			Assert.True(Host.RunUntil(() => Piece() != null, 20f), "no piece dealt");
			float tray = GameObject.Find("2D/MPPieceBase").transform.localPosition.x;
			// Compared to 3 decimal places.
			Assert.Equal(tray, Piece().transform.localPosition.x, 3);

			Host.Wait(1f);
			Drag("1200,650");
			Host.Wait(1f);
			Assert.Equal(tray, Piece().transform.localPosition.x, 3);
			Assert.Empty(Host.errors);
		}
		finally
		{
			Screen.width = 1024;
			Screen.height = 768;
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ResumingWithOnePartDone(bool yes)
	{
		MPContext.area = CountryArea.Asia;
		SharedSettings.currentUser.mapPuzzle.ChangeCategoryProgress(UserSettings.MapPuzzle.ProgressCategory.ASIA_CFP1, UserSettings.MapPuzzle.ProgressStatus.Accomplished);
		SharedSettings.currentUser.Synchronize();
		Start("MapPuzzle");
		// The resume dialog counts as shown once MPDialogAssets reaches (0, 0, -40).
		Assert.True(Host.RunUntil(() => GameObject.Find("2D/MPDialogAssets").transform.localPosition == new Vector3(0f, 0f, -40f), 10f));
		Assert.Equal(Localization.instance.Get("MP_ContinueTxt"), Text("MPInfoTextLabel"));
		Tap("2D/MPDialogAssets/MPDialog/" + (yes ? "YesBtn" : "NoBtn"));
		string code = NextPiece(null);

		// Yes resumes with part 2 and keeps part 1 saved and coloured. No restarts part 1, stores
		// it as UnAccomplished again, and leaves its countries white.
		int part = yes ? 2 : 1;
		Assert.Equal(part, CountriesInfo.SharedInstance.GetCountryWithCode(code).partID);
		Assert.Equal(yes ? UserSettings.MapPuzzle.ProgressStatus.Accomplished : UserSettings.MapPuzzle.ProgressStatus.UnAccomplished,
			Saved().mapPuzzle.CategoryProgressStatus(UserSettings.MapPuzzle.ProgressCategory.ASIA_CFP1));
		foreach (Country country in CountriesInfo.SharedInstance.GetCountriesWithArea(CountryArea.Asia, 1).FindAll(c => c.isPieceExists))
		{
			Assert.Equal(yes ? clearColor : Color.white, MapColor(country.countryCode));
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheRespawnerSendsABodyThatTouchesItBack()
	{
		GameObject ball;
		// The floor, respawn marker and ball are built inside this scope, before play resumes.
		using (Host.Building())
		{
			GameObject floor = Build.Go("Floor");
			Build.Add<FSBodyComponent>(floor).BoxSize = new UnityEngine.Vector2(10f, 1f);
			Build.Add<FsRespawner>(floor).RespawnPosition = Build.Go("RespawnPosition", null, 2f, 10f).transform;
			ball = Build.Go("Ball", null, 0f, 3f);
			FSBodyComponent body = Build.Add<FSBodyComponent>(ball);
			body.Type = BodyType.Dynamic;
			body.Shape = FSShapeType.Circle;
		}
		// The ball starts at (0, 3) and falls onto the floor. Its y passing 9 can only mean it was
		// moved to the respawn point at (2, 10), where it must stop with zero velocity.
		Assert.True(Host.RunUntil(() => ball.transform.position.y > 9f, 3f));
		Assert.Equal(new Vector3(2f, 10f, 0f), ball.transform.position);
		Assert.Equal(FVector2.Zero, ball.GetComponent<FSBodyComponent>().PhysicsBody.LinearVelocity);
	}
}
