using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapQuizTests : GameTest
{
	static readonly Color askedColor = new Color(0.718f, 0.788f, 0f, 1f);
	static readonly Vector3 shown = new Vector3(0f, -330f, -20f);

	static bool SelectionShown() { return GameObject.Find("Selection").transform.localPosition == shown; }

	static string Label(int i) { return Text("Selection/SelectButton" + i + "/SelectLabel"); }

	/// <summary>The country the quiz asks: the one coloured on the map.</summary>
	static Country Asked(List<Country> part)
	{
		return part.Find(c => GameObject.Find("mapBase/Pieces/" + c.countryCode + "/shape").GetComponent<RageSpline>().fillColor1 == askedColor);
	}


	/// <summary>
	/// Waits for the next question and checks the rule of its names: three different ones of the
	/// part, the asked country's among them. Gives the button with the right name.
	/// </summary>
	static int Question(List<Country> part, int q)
	{
		Assert.True(Host.RunUntil(SelectionShown, 20f), "no question " + q);
		Country asked = Asked(part);
		List<string> names = new List<string> { Label(0), Label(1), Label(2) };
		Assert.Equal(3, new HashSet<string>(names).Count);
		Assert.Contains(asked.countryName, names);
		Assert.All(names, n => Assert.Contains(part, c => c.countryName == n));
		return names.IndexOf(asked.countryName);
	}

	/// <summary>Answers every question of the part, right unless its number is in wrong, and waits for the result.</summary>
	static void Play(List<Country> part, params int[] wrong)
	{
		for (int q = 0; q < part.Count; q++)
		{
			int right = Question(part, q);
			bool isWrong = System.Array.IndexOf(wrong, q) >= 0;
			Tap("Selection/SelectButton" + (isWrong ? (right + 1) % 3 : right));
			Host.Step();
			Assert.Equal(!isWrong, GameObject.Find("ClearMedalsArea/ClearMedal" + q + "/ClearMedalGood") != null);
			Assert.True(Host.RunUntil(() => !SelectionShown(), 20f));
		}
		Assert.True(Host.RunUntil(() => GameObject.Find("MessageDlg/ResultDialog").transform.localPosition == Vector3.zero, 20f), "no result");
		Host.Wait(1f);
		for (int q = 0; q < part.Count; q++)
		{
			Assert.Equal(System.Array.IndexOf(wrong, q) < 0, GameObject.Find("ResultDialog/ClearMedal" + q + "/ClearMedalGood") != null);
		}
	}

	static List<Country> Part(CountryArea area, int part)
	{
		return CountriesInfo.SharedInstance.GetCountriesWithArea(area, part).FindAll(c => c.isPieceExists);
	}

	static UserSettings Saved() { return new UserSettings(SharedSettings.common.loginUserID); }

	/// <summary>All right: the part and the area are saved; the reward is the photo with the stamp the first time the area is done, else the photo alone.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OceaniaAllRight(bool areaDoneBefore)
	{
		if (areaDoneBefore)
		{
			SharedSettings.currentUser.mapQuiz.ChangeCategoryProgress(UserSettings.MapQuiz.ProgressCategory.ALL_OCEANIA, UserSettings.MapQuiz.ProgressStatus.Accomplished);
			SharedSettings.currentUser.Synchronize();
		}
		MQContext.area = CountryArea.Oceania;
		MQContext.part = 1;
		Start("MapQuiz");
		Play(Part(CountryArea.Oceania, 1));

		Assert.Equal(UserSettings.MapQuiz.ProgressStatus.Accomplished, Saved().mapQuiz.CategoryProgressStatus(UserSettings.MapQuiz.ProgressCategory.OCEANIA_CFP1));
		Assert.Equal(UserSettings.MapQuiz.ProgressStatus.Accomplished, Saved().mapQuiz.CategoryProgressStatus(UserSettings.MapQuiz.ProgressCategory.ALL_OCEANIA));
		Assert.Null(GameObject.Find("ResultDialog/BackBtn"));
		Tap("ResultDialog/rewardButtonSet/CommonBtn0L");
		WaitForScene("ImagePhoto");
		Assert.Equal(areaDoneBefore ? ImagePhoto.ImagePhotoEventLoader.startingMode.photographing : ImagePhoto.ImagePhotoEventLoader.startingMode.photographing_stamp,
			ImagePhoto.ImagePhotoEventLoader.recentMode);
		Assert.Equal(IPContext.startingMode.photographing, IPContext.launch);
		Assert.Equal(CountryArea.Oceania, IPContext.area);
		Assert.Equal(1, IPContext.part);
		Assert.Empty(Host.errors);
	}

	/// <summary>The photo with one image: its next-image arrow starts hidden, and the banner takes taps whenever the arrow is hidden.</summary>
	[Fact]
	public void ThePhotoBannerGivesWayOnlyWhileTheArrowShows()
	{
		Scenes.Start("ImagePhoto");
		GameObject arrow = GameObject.Find("2D/RightArrowBtn");
		arrow.SetActive(false);
		Host.Wait(0.5f);
		Collider banner = GameObject.Find("2D/Banner").collider;
		Assert.True(banner.enabled);
		arrow.SetActive(true);
		Host.Step();
		Assert.False(banner.enabled);
		arrow.SetActive(false);
		Host.Step();
		Assert.True(banner.enabled);
		Assert.Empty(Host.errors);

		// While the arrow shows, the way back takes the tap.
		arrow.SetActive(true);
		Host.Step();
		Assert.Null(Scenes.Tap("2D/BackButton"));
		WaitForScene("Title");
	}

	[Fact]
	public void AWrongAnswerSavesNothing()
	{
		MQContext.area = CountryArea.Oceania;
		MQContext.part = 1;
		Start("MapQuiz");
		Play(Part(CountryArea.Oceania, 1), 3);

		Assert.Equal(UserSettings.MapQuiz.ProgressStatus.UnAccomplished, Saved().mapQuiz.CategoryProgressStatus(UserSettings.MapQuiz.ProgressCategory.OCEANIA_CFP1));
		Assert.Equal(UserSettings.MapQuiz.ProgressStatus.UnAccomplished, Saved().mapQuiz.CategoryProgressStatus(UserSettings.MapQuiz.ProgressCategory.ALL_OCEANIA));
		Assert.Null(GameObject.Find("ResultDialog/rewardButtonSet"));
		Assert.NotNull(GameObject.Find("ResultDialog/BackBtn"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheWrongNamesComeFromTheSamePart()
	{
		MQContext.area = CountryArea.Asia;
		MQContext.part = 3;
		Start("MapQuiz");
		List<Country> part = Part(CountryArea.Asia, 3);
		for (int q = 0; q < 3; q++)
		{
			Tap("Selection/SelectButton" + Question(part, q));
			Assert.True(Host.RunUntil(() => !SelectionShown(), 20f));
		}
	}
}
