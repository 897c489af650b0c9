/*
 * Each test sets FQContext and starts the flag quiz, then answers every round through the three
 * select buttons. FQDebug exposes the position of the right answer, so the test can answer
 * correctly or deliberately wrongly. After the last round it checks the result dialog and the
 * progress read back from storage. Scene changes and saved progress carry over between rounds and
 * reloads inside one test, so each test's steps must stay in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Category = UserSettings.FlagQuiz.ProgressCategory;
using Status = UserSettings.FlagQuiz.ProgressStatus;

public class FlagQuizTests : GameTest
{
	const string Dialog = "MessageDlg/ResultDialog";

	/// <summary>
	/// The context must be set before Start, because the scene reads the area and part when it
	/// starts.
	/// </summary>
	static void StartQuiz(CountryArea area, int part)
	{
		FQContext.area = area;
		FQContext.part = part;
		Start("FlagQuiz");
	}

	// Answers every round, wrongly in the given one, checking the three names offered each time.
	static void Answer(int wrongRound = -1)
	{
		// The number of rounds equals the number of countries in the area and part, so Answer ends
		// exactly when the quiz does.
		int count = CountriesInfo.SharedInstance.GetCountriesWithArea(FQContext.area, FQContext.part).Count;
		for (int round = 0; round < count; round++)
		{
			Country[] offered = Enumerable.Range(0, 3).Select(i => GameObject.Find("2D/Selection/SelectButton" + i).GetComponent<FQSelection>().Country).ToArray();
			// The three offered countries must be distinct and all from the current area and part.
			Assert.Equal(3, offered.Select(c => c.countryNumber).Distinct().Count());
			Assert.All(offered, c => Assert.True(c.areaID == (int)FQContext.area && c.partID == FQContext.part));
			int right = FQDebug.correctPosition;
			// The country being asked for, FQDebug.contryName, must be the one behind the right
			// button.
			Assert.Equal(FQDebug.contryName, offered[right].countryName);
			// A wrong answer taps the next button, wrapping at three: if right is 2, the tap goes
			// to button 0.
			Tap("2D/Selection/SelectButton" + (round == wrongRound ? (right + 1) % 3 : right));
			Host.Wait(1f);
		}
		Host.Wait(3f);
		Assert.Empty(Host.errors);
	}

	static bool Active(string path)
	{
		return GameObject.Find(path) != null;
	}

	/// <summary>
	/// Builds a new UserSettings from the login ID, so it reads what was stored rather than the
	/// in-memory SharedSettings.currentUser.
	/// </summary>
	static Status Saved(Category category)
	{
		return new UserSettings(SharedSettings.common.loginUserID).flagQuiz.CategoryProgressStatus(category);
	}

	[Fact]
	public void OceaniaAllRightEarnsThePrizeMovie()
	{
		StartQuiz(CountryArea.Oceania, 1);
		Answer();
		Assert.True(Active(Dialog + "/AllCorrectTxt/AllCorrectTxtEN"));
		Assert.False(Active(Dialog + "/AllCorrectTxt/ResultTextLabel"));
		Assert.True(Active(Dialog + "/ClearMedal13/ClearMedalGood"));
		Assert.Equal(Status.Accomplished, Saved(Category.OCEANIA_CFP1));
		Assert.Equal(Status.Accomplished, Saved(Category.ALL_OCEANIA));
		Assert.False(Active(Dialog + "/BackBtn"));

		Tap(Dialog + "/rewardButtonSet/CommonBtn0L");
		WaitForScene("PrizeMovie");
		Assert.Equal(CountryArea.Oceania, PrizeMovie.PrizeMovieLoader.recentCountryArea);
		Assert.True(PrizeMovie.PrizeMovieLoader.isMovieEventMode);
		Assert.Equal("User1", Text("2D/DVDCase/DVD/Oceania/Oceania_Open/MVNameLabel"));
		Assert.False(Active("2D/BannerSet/Banner"));

		// Scenes.Tap returns null when the tap reaches the DVD, which then starts its MVTapDvd
		// animation.
		Assert.Null(Scenes.Tap("2D/DVDCase/DVD"));
		Assert.True(GameObject.Find("2D/DVDCase/DVD").animation.IsPlaying("MVTapDvd"));
		Tap("2D/BackButton");
		WaitForScene("Title");
	}

	[Fact]
	public void OneWrongAnswerShowsTheCountAndSavesNothing()
	{
		StartQuiz(CountryArea.Oceania, 1);
		// Round index 4, the fifth round, is answered wrongly. Oceania part 1 has 14 rounds, so
		// the label reports 13 right.
		Answer(4);
		Assert.Equal("You got 13 right!\nGreat job!", Text(Dialog + "/AllCorrectTxt/ResultTextLabel"));
		Assert.False(Active(Dialog + "/AllCorrectTxt/AllCorrectTxtEN"));
		Assert.True(Active(Dialog + "/ClearMedal4/ClearMedalBad"));
		Assert.True(Active(Dialog + "/BackBtn"));
		Assert.False(Active(Dialog + "/rewardButtonSet"));
		// Only the in-memory user is checked here, and no database file may have been written for
		// the login user.
		Assert.Equal(Status.UnAccomplished, SharedSettings.currentUser.flagQuiz.CategoryProgressStatus(Category.OCEANIA_CFP1));
		Assert.False(System.IO.File.Exists(UserSettings.dBPath(SharedSettings.common.loginUserID)));
	}

	[Fact]
	public void TheAreaRewardComesWithTheLastPartAndOnlyOnce()
	{
		// Parts 2 and 3 are marked done in memory only. Parts 1 and 4 are then completed in turn,
		// and the area reward must appear only after all four.
		UserSettings.FlagQuiz progress = SharedSettings.currentUser.flagQuiz;
		progress.ChangeCategoryProgress(Category.ASIA_CFP2, Status.Accomplished);
		progress.ChangeCategoryProgress(Category.ASIA_CFP3, Status.Accomplished);
		StartQuiz(CountryArea.Asia, 1);
		Answer();
		Assert.Equal(Status.Accomplished, Saved(Category.ASIA_CFP1));
		Assert.False(Active(Dialog + "/rewardButtonSet"));

		progress.ChangeCategoryProgress(Category.ASIA_CFP4, Status.Accomplished);
		// FQContext is not reset, so the reload replays Asia part 1.
		SceneChange.GetGlobalThisComponent().StartLoadLevel("FlagQuiz");
		WaitForScene("FlagQuiz");
		Answer();
		Assert.True(Active(Dialog + "/rewardButtonSet"));
		Assert.Equal(Status.Accomplished, Saved(Category.ALL_ASIA));

		SceneChange.GetGlobalThisComponent().StartLoadLevel("FlagQuiz");
		WaitForScene("FlagQuiz");
		// With ALL_ASIA already accomplished, a third clear offers no reward, only Back.
		Answer();
		Assert.False(Active(Dialog + "/rewardButtonSet"));
		Assert.True(Active(Dialog + "/BackBtn"));
	}
}
