/*
 * Walks the title's menus into each game and checks the area and part that reach the game's
 * context. Returning skips the first-run and new-features dialogs and must run before Start.
 * freeEdition is turned off only where the Asia button and its part picker are needed.
 */
using UnityEngine;
using Xunit;

public class TitleMenuTests : GameTest
{
	// A returning player: the first-run dialog and the new-features notice are behind them.
	static void Returning()
	{
		SharedSettings.common.doneTutorial = true;
		SharedSettings.common.versionOfDisplayedNewFeaturesDialog = AppInfo.version;
	}

	[Fact]
	public void FlagQuizForOceaniaThenBackToThePicker()
	{
		Returning();
		Start("Title");
		Tap("FlagContentsBtn(Kokkie)");
		Tap("FQBtn");
		Assert.True(GameObject.Find("SelectViewAssets/RegionSelect").activeInHierarchy);
		// Here Asia's button is absent, and Oceania's button loads the quiz for part 1 of that
		// area.
		Assert.Null(GameObject.Find("regionBtn01Set"));
		Tap("regionBtn05Set");
		WaitForScene("FlagQuiz");
		Assert.Equal(CountryArea.Oceania, FQContext.area);
		Assert.Equal(1, FQContext.part);

		SceneChange.GetGlobalThisComponent().StartLoadLevelWithPopHistory();
		WaitForScene("Title");
		Host.Wait(1f);
		// Popping back reopens the region picker rather than the title, and its home button then
		// swaps the two.
		Assert.True(GameObject.Find("UIRoot/SelectViewAssets/RegionSelect").activeInHierarchy);
		Assert.Null(GameObject.Find("UIRoot/TitleAssets"));
		Tap("UIRoot/SelectViewAssets/HomeBtn");
		Assert.NotNull(GameObject.Find("UIRoot/TitleAssets"));
		Assert.Null(GameObject.Find("UIRoot/SelectViewAssets"));
	}

	[Fact]
	public void WithoutTheSwitcherAPartOfAsia()
	{
		TitleScene.freeEdition = false;
		Returning();
		SharedSettings.currentUser.flagQuiz.ChangeCategoryProgress(UserSettings.FlagQuiz.ProgressCategory.ASIA_CFP1, UserSettings.FlagQuiz.ProgressStatus.Accomplished);
		Start("Title");
		Tap("FlagContentsBtn(Kokkie)");
		Tap("FQBtn");
		// Asia's first part is done: its mark is filled, the other three are open, no stamp yet.
		Assert.NotNull(GameObject.Find("regionBtn01Set/ProgressMarks4/ProgressMark1"));
		Assert.Null(GameObject.Find("regionBtn01Set/ProgressMarks4/ProgressMark0"));
		Assert.NotNull(GameObject.Find("regionBtn01Set/ProgressMarks3/ProgressMark0"));
		Assert.Null(GameObject.Find("regionBtn01Set/Stamps"));
		Tap("regionBtn01Set");
		// Asia offers four parts, and Part2BtnSet sets part 2 in the quiz context.
		Assert.True(GameObject.Find("SelectViewAssets/PartSelect/Part4BtnSet").activeInHierarchy);
		Tap("Part2BtnSet");
		WaitForScene("FlagQuiz");
		Assert.Equal(CountryArea.Asia, FQContext.area);
		Assert.Equal(2, FQContext.part);
	}

	[Fact]
	public void MapPuzzleKeepsTheArea()
	{
		Returning();
		Start("Title");
		Tap("MapContentsBtn(Chizuko)");
		Tap("MPBtn");
		Tap("regionBtn05Set");
		WaitForScene("MapPuzzle");
		// The map puzzle gets the chosen area in its own context.
		Assert.Equal(CountryArea.Oceania, MPContext.area);
	}

	[Fact]
	public void TheGlobeLoadsWhenTheEarthHasTurned()
	{
		Returning();
		Start("Title");
		Tap("SPBtn(Earth)");
		WaitForScene("SpinningGlobe");
	}
}
