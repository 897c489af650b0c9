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
		Assert.Equal("User1 traveled to all these countries!", GameObject.Find("JourneyAreaTitle/Label").GetComponent<UILabel>().text);
		Tap("FlagSet(Clone)");

		// The count is read only once the last message is active and at rest at y 0, within 1e-4;
		// 90 is the wait limit.
		Assert.True(Host.RunUntil(() => last.gameObject.activeSelf && Mathf.Abs(last.position.y) < 1e-4f, 90f));
		int countries = CountriesInfo.SharedInstance.NumberOfCountry();
		Assert.Equal(countries + " countries", GameObject.Find("CountOfCountriesLabel").GetComponent<UILabel>().text);
		Assert.True(last.Find("EN").gameObject.activeSelf);
		Assert.False(last.Find("JP").gameObject.activeSelf);
		Assert.Contains("Data/CountryInfo-EN", GameObject.Find("DebugInfo").GetComponent<UILabel>().text);
		Assert.Empty(Host.errors);

		Tap("BackTitleBtn");
		WaitForScene("Title");
	}
}
