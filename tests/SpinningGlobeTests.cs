/*
 * Spins and taps the 3D globe and checks the country card it opens. Flags are found by their
 * country code, and a tap is sent to the screen point the main camera projects for the flag. The
 * first tap on a flag selects it and shows its name; the second opens CountryDetailDialog, which
 * stops the rotation and disables the banner until the dialog is closed. The remaining tests cover
 * the name fade, deselection past the rim, population wording and which flags exist.
 */
using System.Collections.Generic;
using SpinningGlobe;
using UnityEngine;
using Xunit;

public class SpinningGlobeTests : GameTest
{
	/// <summary>
	/// Returns null when no flag under Earth/Flags has the code.
	/// </summary>
	static GameObject Flag(string code)
	{
		foreach (SGFlagObject flag in GameObject.Find("/3D/Earth/Flags").GetComponentsInChildren<SGFlagObject>())
		{
			if (flag.country.countryCode == code) return flag.gameObject;
		}
		return null;
	}

	static Vector2 OnScreen(GameObject go)
	{
		// WorldToScreenPoint gives pixels, and the depth is dropped in the conversion to Vector2.
		return GameObject.Find("/3D/Main Camera").camera.WorldToScreenPoint(go.transform.position);
	}

	// A finger on the screen point where the camera shows the flag (the flag checks it is still
	// under the finger).
	static void TapFlag(GameObject flag)
	{
		Vector2 at = OnScreen(flag);
		// Sent as an "x,y" string, the same form that Drag uses for screen points.
		Tap(at.x + "," + at.y);
	}

	[Fact]
	public void DragTheGlobeThenOpenAndCloseBrazilsCard()
	{
		Start("SpinningGlobe");
		GameObject brazil = Flag("BRA");
		float before = OnScreen(brazil).x;
		// A 100-pixel drag to the left must move Brazil's flag left on screen by between 60 and
		// 200 pixels.
		Assert.Null(Scenes.Drag("600,400", "500,400"));
		Host.Wait(1f);
		Assert.InRange(before - OnScreen(brazil).x, 60f, 200f);

		TapFlag(brazil);
		Assert.Equal("Brazil", Text("/2D/Panel - Country Info/Anchor - Country Info/CountryName1"));
		Assert.True(brazil.transform.Find("flagCountryName").gameObject.activeSelf);
		// The first tap only selects the flag; the card opens on the second tap.
		Assert.Null(GameObject.Find("/2D/CountryDetailDialog(Clone)"));

		TapFlag(brazil);
		string card = "/2D/CountryDetailDialog(Clone)/";
		Assert.Equal("Brazil", Text(card + "textCountryName"));
		Assert.Equal("Federative Republic of Brazil", Text(card + "textCountryFullNameE"));
		Assert.Equal("Brasilia", Text(card + "textCapital"));
		Assert.Equal("Real", Text(card + "textCurrency"));
		Assert.Equal("Portuguese", Text(card + "textLanguage"));
		Assert.Equal("216 million", Text(card + "textPoplation"));
		Assert.Equal("Bom dia", GameObject.Find(card + "Flag").transform.parent.Find("greetBalloon/GreetTextLabel").GetComponent<UILabel>().text);
		Assert.Equal("chara_BRA_normal_ssa", GameObject.Find(card + "Chara").GetComponent<SsSprite>().Animation.name);
		SGEarthObject earth = GameObject.Find("/3D/Earth").GetComponent<SGEarthObject>();
		// The globe stops rotating while the card is open and starts again once the card is
		// closed.
		Assert.False(earth.isRotation);

		Tap(card + "closeBtn01");
		Assert.Null(GameObject.Find("/2D/CountryDetailDialog(Clone)"));
		Assert.True(earth.isRotation);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ACardClosesCleanlyAfterTheNamesFadeDroppedTheFlag()
	{
		Start("SpinningGlobe");
		GameObject panel = GameObject.Find("/2D/Panel - Country Info");
		TweenAlpha fade = panel.transform.Find("Anchor - Country Info/CountryName1").GetComponent<TweenAlpha>();
		fade.eventReceiver = panel;	// as the panel's prefab wires its names' fade
		fade.callWhenFinished = "TweenerFinished";
		GameObject brazil = Flag("BRA");
		TapFlag(brazil);
		TapFlag(brazil);
		Tap("/2D/CountryDetailDialog(Clone)/closeBtn01");
		Host.Wait(1f);
		// After the card closes, the name's alpha must be back at 1 even though the fade's
		// callback has run.
		Assert.Equal(1f, fade.GetComponent<UILabel>().alpha);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheBannerIsOffWhileACardIsOpenAndBackLeadsToTheTitle()
	{
		TitleJobsTests.Returning();
		Start("Title");
		Tap("SPBtn(Earth)");
		WaitForScene("SpinningGlobe");
		Collider banner = GameObject.Find("/2D/LinkBanner/Banner").collider;
		// Taps whichever flag cloth the name finds first; two taps open its card.
		Tap("pf_flagCloth(Clone)");
		Tap("pf_flagCloth(Clone)");
		Assert.NotNull(GameObject.Find("/2D/CountryDetailDialog(Clone)"));
		// The banner's collider is disabled while the card is open, so taps cannot reach the
		// banner.
		Assert.False(banner.enabled);
		Tap("/2D/CountryDetailDialog(Clone)/closeBtn01");
		Assert.True(banner.enabled);
		Tap("/2D/Control Panel/Anchor - Control Back/BackButton");
		WaitForScene("Title");
	}

	[Fact]
	public void ASelectedFlagStaysSelectedUntilItTurnsPastTheRim()
	{
		Start("SpinningGlobe");
		// Waits 8 seconds for the globe to turn before selecting a flag.
		Host.Wait(8f);
		GameObject usa = Flag("USA");
		GameObject label = usa.transform.Find("flagCountryName").gameObject;
		TapFlag(usa);
		Assert.True(label.activeSelf);
		// As the flag turns away, its name is hidden within 15 seconds and its renderer is
		// switched off.
		Assert.True(Host.RunUntil(() => !label.activeSelf, 15f));
		Assert.False(usa.renderer.enabled);
	}

	[Fact]
	public void PopulationIsWordedInTheLanguageOfTheSettings()
	{
		SharedSettings.common.language = SystemLanguage.Japanese;
		Start("SpinningGlobe");
		// The card is created directly instead of by taps, and SetDetails fills it for each
		// country in turn.
		CountryDetailDialogAction card = CountryDetailDialogAction.Instantiate().GetComponent<CountryDetailDialogAction>();
		UILabel population = card.transform.Find("textPoplation").GetComponent<UILabel>();
		// India, Brazil, Chile and Brunei: populations in units of ten thousand.
		Dictionary<int, string> japanese = new Dictionary<int, string> { { 19, "14おく2900まんにん" }, { 140, "2おく1600まんにん" }, { 103, "1960まんにん" }, { 2, "45まんにん" } };
		Dictionary<int, string> english = new Dictionary<int, string> { { 19, "1.4 billion" }, { 140, "216 million" }, { 103, "19.6 million" }, { 2, "450,000" } };
		foreach (KeyValuePair<int, string> pair in japanese)
		{
			card.SetDetails(CountriesInfo.SharedInstance.GetCountryWithID(pair.Key));
			Assert.Equal(pair.Value, population.text);
		}

		SharedSettings.common.language = SystemLanguage.English;
		// Needed so that country data switches to English before the English checks; changing the
		// setting alone is not enough.
		CountriesInfo.SharedInstance.SetLanguageFromSettings();
		foreach (KeyValuePair<int, string> pair in english)
		{
			card.SetDetails(CountriesInfo.SharedInstance.GetCountryWithID(pair.Key));
			Assert.Equal(pair.Value, population.text);
		}
	}

	[Fact]
	public void OnlyTheCountriesTheOmitterKeepsGetAFlag()
	{
		Start("SpinningGlobe");
		Host.Wait(8f);
		List<string> codes = new List<string>();
		foreach (SGFlagObject flag in GameObject.Find("/3D/Earth/Flags").GetComponentsInChildren<SGFlagObject>()) codes.Add(flag.country.countryCode);
		// Sorted so the check does not depend on the order the flags were created; exactly these
		// 20 codes must have flags.
		codes.Sort();
		Assert.Equal(new[] { "ARG", "AUS", "BRA", "CHL", "CHN", "DEU", "EGY", "ESP", "FRA", "GBR", "IND", "JPN", "KEN", "KOR", "MEX", "NZL", "RUS", "SAU", "USA", "ZAF" }, codes);
	}
}
