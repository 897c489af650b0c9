/*
 * Plays the Ending scene until its last message is active and at world height zero, then checks
 * the country count against the shared country data, that the English child is showing rather than
 * the Japanese one, and that no errors were logged, before leaving for Title.
 */
using UnityEngine;
using Xunit;

public class EndingTests : GameTest
{
	[Fact]
	public void EveryCountryIsCountedUpToTheLastMessageThenBackLeaves()
	{
		Start("Ending");
		Transform last = GameObject.Find("EndingAssets").transform.Find("LastMessage");
		Assert.False(last.gameObject.activeSelf);
		Host.Wait(6f);
		Assert.Equal("User1 traveled to all these countries!", Text("JourneyAreaTitle/Label"));
		Tap("FlagSet(Clone)");

		Assert.True(Host.RunUntil(() => last.gameObject.activeSelf && Mathf.Abs(last.position.y) < 1e-4f, 90f));
		int countries = CountriesInfo.SharedInstance.NumberOfCountry();
		Assert.Equal(countries + " countries", Text("CountOfCountriesLabel"));
		Assert.True(last.Find("EN").gameObject.activeSelf);
		Assert.False(last.Find("JP").gameObject.activeSelf);
		Assert.Contains("Data/CountryInfo-EN", Text("DebugInfo"));
		Assert.Empty(Host.errors);

		Tap("BackTitleBtn");
		WaitForScene("Title");
	}
}
