/*
 * Starts the stamp event with MapPuzzle and Oceania as the most recent game and area. It checks
 * that the page's stamp and the Back button appear within 5 seconds, and that finishing all three
 * Oceania games shows a dialog first that holds Back back until it is closed. The suitcase test
 * gives the user one sticker, checks the counts and the tapped name, then follows the passport
 * button.
 */
using UnityEngine;
using Xunit;

// The stamp event after a finished area, and the suitcase opened from the title.
public class StampSuiteCaseTests : GameTest
{
	const string Page = "StampRoot/3D/Passport/Oceania/";
	const string Dialog = "StampRoot/2D/NormalEditionFeature/NormalEditionFeatureDialog";

	/// <summary>
	/// The static fields tell the event which game and area to stamp, so they are set before the
	/// scene starts.
	/// </summary>
	static void StartStampEvent()
	{
		Stamp.StampEventLoader.recentGameCode = Stamp.GameCode.MP;
		Stamp.StampEventLoader.recentCountryArea = CountryArea.Oceania;
		Scenes.Start("StampGetEvent");
		Host.Wait(0.5f);
	}

	[Fact]
	public void MapPuzzleOceaniaStampsThePageThenGoesBack()
	{
		StartStampEvent();
		Assert.NotNull(GameObject.Find("StampRoot/3D/Passport/BackCover"));
		Assert.NotNull(GameObject.Find(Page + "MP"));
		// The stamp and the Back button are absent at first; both appear within 5 seconds.
		Assert.Null(GameObject.Find(Page + "MP/EN"));
		Assert.Null(GameObject.Find("StampRoot/2D/BackBtn"));

		Assert.True(Host.RunUntil(() => GameObject.Find("StampRoot/2D/BackBtn") != null, 5f));
		Assert.NotNull(GameObject.Find(Page + "MP/EN"));
		Assert.Null(GameObject.Find(Page + "MP/JP"));
		Assert.Null(GameObject.Find(Page + "FQ/EN"));
		Assert.NotNull(GameObject.Find("StampRoot/2D/Banner.EN"));
		Assert.Equal("You finished Oceania in Map Puzzle!\nHere is your stamp!", Text("StampRoot/2D/Chizuko/TextBalloon/Label"));
		Assert.Null(GameObject.Find(Dialog));
		Tap("StampRoot/2D/BackBtn");
		WaitForScene("Title");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EveryOceaniaGameDoneShowsTheNormalEditionFirst()
	{
		UserSettings user = SharedSettings.currentUser;
		user.mapPuzzle.ChangeCategoryProgress(UserSettings.MapPuzzle.ProgressCategory.ALL_OCEANIA, UserSettings.MapPuzzle.ProgressStatus.Accomplished);
		user.mapQuiz.ChangeCategoryProgress(UserSettings.MapQuiz.ProgressCategory.ALL_OCEANIA, UserSettings.MapQuiz.ProgressStatus.Accomplished);
		user.flagQuiz.ChangeCategoryProgress(UserSettings.FlagQuiz.ProgressCategory.ALL_OCEANIA, UserSettings.FlagQuiz.ProgressStatus.Accomplished);
		StartStampEvent();
		Assert.True(Host.RunUntil(() => GameObject.Find(Dialog) != null, 5f));
		Assert.Null(GameObject.Find("StampRoot/2D/BackBtn"));
		Tap(Dialog + "/CloseBtn");
		Host.Wait(1f);
		Assert.Null(GameObject.Find(Dialog));
		Assert.NotNull(GameObject.Find("StampRoot/2D/BackBtn"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheSuitcaseShowsTheStickersOwnedThenOpensThePassport()
	{
		SharedSettings.currentUser.sticker.AddCountryIdToStickers(CountriesInfo.SharedInstance.GetCountryWithCode("AUS").countryNumber);
		SCContext.launch = SCContext.startingMode.suitecaseView;	// as the title's suitcase button does
		Start("SuiteCase");
		Assert.NotNull(GameObject.Find("Stickers/StickerAUS"));
		Assert.Null(GameObject.Find("Stickers/StickerNZL"));
		// One sticker owned out of 20.
		Assert.Equal("1", Text("CorectNumLabel"));
		Assert.Equal("/20", Text("TotalNumLabel"));

		// A tap on the sticker names it.
		Tap("Stickers/StickerAUS");
		Assert.Equal("Australia", Text("StickerNameDialog/FindCountryNameLabel"));

		Tap("ContentsBG/PassportBtn");
		WaitForScene("Passport");
		// The last entry of the scene history must be the passport scene.
		Assert.Equal("Passport", SceneChange.GetGlobalThisComponent().sceneHistroyList[^1]);
		Assert.Empty(Host.errors);
	}
}
