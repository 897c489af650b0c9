/*
 * Plays the FlagFlash scene for Oceania part 1 through taps and swipes, and checks it by reading
 * the scene. A dialog counts as shown when it is active, unlocked and at local zero. The country
 * on stage comes from whichever of two card dialogs rests at x 0, and setting marks come from
 * active Checkmark children. The tests cover a full auto run, a second run and the exit, the end
 * fade under a comma-decimal culture, saving and applying settings, and the bounds of manual
 * swiping.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FlagFlashTests : GameTest
{
	const string StartBtn = "MessageDlg/StartDlg/FFDialogSet/Btn1";
	const string SettingsBtn = "MessageDlg/StartDlg/FFDialogSet/BtnSettings";

	// The title sets the context and loads the scene; here the free edition's area, Oceania.
	static void StartOceania()
	{
		FFContext.area = CountryArea.Oceania;
		FFContext.part = 1;
		Start("FlagFlash");
	}

	static MessageDialog Dialog(string name)
	{
		return GameObject.Find("MessageDlg/" + name).GetComponent<MessageDialog>();
	}

	// The dialog has slid in and takes taps.
	static bool Shown(string name)
	{
		MessageDialog dialog = Dialog(name);
		// Vector3 == is approximate (squared distance below 1e-10), so a dialog a hair off zero
		// still counts, while one mid-slide does not.
		return dialog.gameObject.activeInHierarchy && !dialog.isLocked && dialog.transform.localPosition == Vector3.zero;
	}

	static int Handlers(string name)
	{
		// Reads the private handler field by reflection and counts its subscribers, with null
		// counting as 0; the auto test uses this to check that subscriptions are not left behind
		// from one run to the next.
		Delegate handlers = (Delegate)typeof(MessageDialog).GetField("_onFinishedDisapearHandler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Dialog(name));
		return handlers == null ? 0 : handlers.GetInvocationList().Length;
	}

	// The country of the card at rest in the middle, or null while the cards slide.
	static string OnStage()
	{
		// Only the two card dialogs 0 and 1 are checked; the first whose flashCard sits at x 0
		// gives its name label.
		for (int i = 0; i < 2; i++)
		{
			Transform dialog = FFSceneObject.CountryFlagDialog(i).transform;
			// The float is compared exactly, unlike the vector ==, so a card that is still sliding
			// gives null.
			if (dialog.Find("flashCard").localPosition.x == 0f) return dialog.Find("CountryNameDialog/FFCountryNameLabel").GetComponent<UILabel>().text;
		}
		return null;
	}

	static List<string> Marked()
	{
		List<string> marked = new List<string>();
		// Walks two levels, panel to groups to buttons, in child order; the expected arrays in the
		// settings test depend on that order.
		foreach (Transform group in GameObject.Find("FFSettingsRoot/SettingsPanel").transform)
			foreach (Transform button in group)
				if (button.Find("Checkmark") != null && button.Find("Checkmark").gameObject.activeSelf) marked.Add(button.name);
		return marked;
	}

	[Fact]
	public void AutoModeToTheEndAgainOnceAndBack()
	{
		// Set on the current user before the scene is started.
		SharedSettings.currentUser.flagFlash.autoMotion = true;
		StartOceania();
		Assert.True(Shown("StartDlg"));
		Tap(StartBtn);
		List<string> seen = new List<string>();
		Assert.True(Host.RunUntil(() =>
		{
			string country = OnStage();
			// Drops the nulls seen while cards slide and any repeat of the last name, so samples
			// Australia, null, Australia, New Zealand give [Australia, New Zealand]; the list is
			// then compared, in order, with the area's part 1 names.
			if (country != null && (seen.Count == 0 || seen[seen.Count - 1] != country)) seen.Add(country);
			return Shown("EndDlg");
		}, 60f));
		Assert.Equal(CountriesInfo.SharedInstance.GetCountriesWithArea(CountryArea.Oceania, 1).Select(c => c.countryName), seen);

		// After Btn0 the start dialog must show again with exactly one finish handler, and the end
		// dialog with none.
		Tap("MessageDlg/EndDlg/FFDialogSet/Btn0");
		Assert.True(Shown("StartDlg"));
		Assert.Equal(1, Handlers("StartDlg"));
		Assert.Equal(0, Handlers("EndDlg"));
		Tap(StartBtn);
		// Tapping start uses up the start dialog's handler, leaving none.
		Assert.Equal(0, Handlers("StartDlg"));
		Assert.True(Host.RunUntil(() => Shown("EndDlg"), 60f));
		// Btn2 on the end dialog must lead to the Title scene.
		Tap("MessageDlg/EndDlg/FFDialogSet/Btn2");
		WaitForScene("Title");
		Assert.Empty(Host.errors);
	}

	// A device whose numbers have decimal commas: the fade at the end of auto mode still gives the
	// fader's material a colour of four numbers, and of the materials of its steps only the last
	// is kept.
	[Fact]
	public void TheEndFadeInACommaLocale()
	{
		SharedSettings.currentUser.flagFlash.autoMotion = true;
		StartOceania();
		MeshRenderer fader = FFSceneObject.FaderScreen().GetComponent<MeshRenderer>();
		HashSet<Material> materials = new HashSet<Material>();
		// A clone of the invariant culture with "," for decimals and "." for grouping; the finally
		// block sets the invariant culture back, not whatever culture was current before.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Tap(StartBtn);
			// Each poll adds the fader's current material, so the set holds every distinct
			// material it had during the run.
			Assert.True(Host.RunUntil(() => { materials.Add(fader.sharedMaterial); return Shown("EndDlg"); }, 60f));
		}
		finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
		// The colour must be written with dots even under the comma culture, so each of its four
		// numbers stays one number.
		Assert.Contains("Color(0.00,0.00,0.00,0.75)\n", fader.sharedMaterial.shader.name);
		Assert.True(materials.Count > 10);
		// Where(m => m) uses the UnityEngine.Object bool conversion, which is false for destroyed
		// objects, so only the final material may still be alive.
		Assert.Equal(new[] { fader.sharedMaterial }, materials.Where(m => m));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SettingsAreMarkedSavedAndFollowed()
	{
		StartOceania();
		Tap(SettingsBtn);
		// Opening settings must hide the start dialog and disable the back button until CloseBtn.
		Assert.False(FFSceneObject.StartDlg().activeSelf);
		Assert.False(FFSceneObject.Component.BackBtn().enabled);
		Assert.Equal(new[] { "ShowOffBtn", "InOrderBtn", "ProgressionManuBtn", "ReadOnBtn", "SpeedFastBtn" }, Marked());
		Tap("ProgressionAutoBtn");
		Tap("ShowOnBtn");
		Tap("CloseBtn");
		Assert.True(Shown("StartDlg"));
		Assert.True(FFSceneObject.Component.BackBtn().enabled);

		// A fresh UserSettings for the logged-in user, so the check reads what was saved rather
		// than the in-memory current user.
		UserSettings.FlagFlash saved = new UserSettings(SharedSettings.common.loginUserID).flagFlash;
		Assert.True(saved.autoMotion);
		Assert.True(saved.enableDisplayCountryName);
		Tap(SettingsBtn);
		Assert.Equal(new[] { "ShowOnBtn", "InOrderBtn", "ProgressionAutoBtn", "ReadOnBtn", "SpeedFastBtn" }, Marked());
		Tap("CloseBtn");

		Tap(StartBtn);
		// With auto progression on, Australia must come within 2 seconds and New Zealand within 3
		// more, with its name dialog showing.
		Assert.True(Host.RunUntil(() => OnStage() == "Australia", 2f));
		Assert.True(FFSceneObject.CountryFlagDialog(0).transform.Find("CountryNameDialog").gameObject.activeInHierarchy);
		Assert.True(Host.RunUntil(() => OnStage() == "New Zealand", 3f));
		Assert.Empty(Host.errors);
	}

	// A drag across the middle of the screen, then the slide it starts.
	static void Swipe(float dx)
	{
		// Points are "x,y" screen strings; dx -200 drags from "512,384" to "312,384".
		Assert.Null(Scenes.Drag("512,384", (512f + dx) + ",384"));
		Host.Wait(1f);
	}

	[Fact]
	public void ManualSwipesStopAtTheFirstCardAndAlertAtTheLast()
	{
		StartOceania();
		Tap(StartBtn);
		Assert.Equal("Australia", OnStage());
		Swipe(200f);
		Assert.Equal("Australia", OnStage());
		Swipe(-200f);
		Assert.Equal("New Zealand", OnStage());
		// New Zealand is card 2, so 12 more left swipes reach card 14, Vanuatu.
		for (int i = 0; i < 12; i++) Swipe(-200f);
		Assert.Equal("Vanuatu", OnStage());
		Assert.False(FFSceneObject.Kokkie().activeSelf);

		// A left swipe past the last card keeps Vanuatu, shows Kokkie and does not open the end
		// dialog; a right swipe then moves back to Tuvalu and hides Kokkie.
		Swipe(-200f);
		Assert.Equal("Vanuatu", OnStage());
		Assert.True(FFSceneObject.Kokkie().activeSelf);
		Assert.False(Shown("EndDlg"));
		Swipe(200f);
		Assert.Equal("Tuvalu", OnStage());
		Assert.False(FFSceneObject.Kokkie().activeSelf);
		Assert.Empty(Host.errors);
	}
}
