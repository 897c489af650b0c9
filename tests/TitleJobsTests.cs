/*
 * Plays the title scene's dialogs end to end and checks the settings, scene loads, opened links
 * and analytics records they leave behind. Returning marks the player as past the tutorial, the
 * new-features notice and the review offer, and it must run before Start. TypeCode reads the
 * parental gate's request label each time it is called, so it types whatever code the gate shows,
 * whether that code was drawn first or again.
 */
using System;
using UnityEngine;
using Xunit;

// The title's other jobs: first run, new features, user switch, parents' gate, suitcase, banners.
public class TitleJobsTests : GameTest
{
	/// <summary>
	/// Each word's index in this array is the digit it spells and the suffix of the matching
	/// PGNumBtn button.
	/// </summary>
	static readonly string[] words = { "ZERO", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };

	internal static void Returning()
	{
		SharedSettings.common.doneTutorial = true;
		SharedSettings.common.versionOfDisplayedNewFeaturesDialog = AppInfo.version;
		SharedSettings.common.enableReviewDialog = false;
	}

	static UILabel Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>();
	}

	// Types back the code that the gate's request label spells out.
	internal static void TypeCode(string gate)
	{
		foreach (string word in Label(gate + "/PGRequestNumberTxt").text.Split(", "))
		{
			// A word outside the list gives index -1, which makes a button path ending in -1.
			Assert.Null(Scenes.Tap(gate + "/PGNumBtn" + Array.IndexOf(words, word)));
		}
		Host.Wait(1f);
	}

	[Fact]
	public void FirstRunPicksTheLanguageThenThePassport()
	{
		Start("Title");
		Tap("SelectLangDialog/page0Assets/Button01");
		// On page 1, Button01 sends the dialog back to page 0 with English set; Button00 then
		// picks Japanese and shows the JP notice.
		Tap("SelectLangDialog/page1Assets/Button01");
		Assert.NotNull(GameObject.Find("SelectLangDialog/page0Assets"));
		Assert.Equal("English", Localization.instance.currentLanguage);
		Tap("SelectLangDialog/page0Assets/Button01");
		Tap("SelectLangDialog/page1Assets/Button00");
		Assert.Equal(SystemLanguage.Japanese, SharedSettings.common.language);
		Assert.NotNull(GameObject.Find("NewFeatureDialog(Clone)/NewFeatureJP"));
		Assert.Null(GameObject.Find("NewFeatureDialog(Clone)/NewFeatureEN"));
		// Ending the dialog moves a first run on to the passport scene, and the restart shows the
		// tutorial stored as done.
		Tap("SelectLangDialog/page2Assets/Button00");
		Assert.Null(GameObject.Find("SelectLangDialog"));
		WaitForScene("Passport");

		Restart("Title");
		Assert.True(SharedSettings.common.doneTutorial);
		Assert.Null(GameObject.Find("SelectLangDialog"));
	}

	[Fact]
	public void NewFeaturesCloseForGood()
	{
		SharedSettings.common.doneTutorial = true;
		Start("Title");
		Assert.NotNull(GameObject.Find("NewFeatureDialog(Clone)/NewFeatureEN"));
		Tap("NewFeatureDialog(Clone)/CloseBtn0");
		Assert.Null(GameObject.Find("NewFeatureDialog(Clone)"));
		// Closing the notice is stored, so a restart does not bring it back.
		Restart("Title");
		Assert.Null(GameObject.Find("NewFeatureDialog(Clone)"));
	}

	[Fact]
	public void SwitchUserThenCancel()
	{
		TitleScene.freeEdition = false;
		Returning();
		SharedSettings.UserWithId(2).userId.caseColor = UserSettings.UserId.CaseColor.Blue;
		Start("Title");
		Tap("ChangeUserBtn");
		Tap("CharaChangeDialog/User2");
		Assert.Equal(2, SharedSettings.common.loginUserID);
		// User id 2 gets the tag User3 and, with its case set to blue, the B trunk instead of the
		// W one.
		Assert.Equal("User3", Label("PresentUserTag/PresentUserNameLable").text);
		Assert.NotNull(GameObject.Find("Tranks/TrankB"));
		Assert.Null(GameObject.Find("Tranks/TrankW"));
		Tap("ChangeUserBtn");
		Tap("CharaChangeDialog/CancelBtn");
		Assert.Equal(2, SharedSettings.common.loginUserID);
		// Cancel keeps the chosen user and leaves the button able to open the dialog again.
		Tap("ChangeUserBtn");
		Assert.NotNull(GameObject.Find("CharaChangeDialog"));
	}

	[Fact]
	public void GateRightCodeOpensTheHelpPages()
	{
		Returning();
		Start("Title");
		Tap("ForParentsBtn");
		TypeCode("PGDialog(Clone)");
		WaitForScene("HelpPages");
	}

	[Fact]
	public void GateWrongDigitShakesAndDrawsAgain()
	{
		Returning();
		Start("Title");
		Tap("ForParentsBtn");
		string request = Label("PGDialog(Clone)/PGRequestNumberTxt").text;
		// Adds one to the first requested digit, wrapping at ten, so the tap never matches. For
		// example, NINE gives 9 + 1 = 10, and 10 % 10 picks button 0.
		int wrong = (Array.IndexOf(words, request.Split(", ")[0]) + 1) % 10;
		Scenes.Tap("PGDialog(Clone)/PGNumBtn" + wrong);
		Host.Wait(0.1f);
		Assert.Equal("FAILED", Label("PGDialog(Clone)/PGExplainTxt").text);
		// A tenth of a second in, the dialog is away from its resting place while it shakes; a
		// second later the input is cleared and the colours are restored.
		Assert.NotEqual(Vector3.zero, GameObject.Find("PGDialog(Clone)").transform.localPosition);
		Host.Wait(1f);
		Assert.Equal("", Label("PGDialog(Clone)/PGInputTextArea").text);
		Assert.Equal(Color.black, Label("PGDialog(Clone)/PGInputTextArea").color);
		Assert.Equal(Color.white, Label("PGDialog(Clone)/PGRequestNumberTxt").color);
		TypeCode("PGDialog(Clone)");
		WaitForScene("HelpPages");
	}

	[Fact]
	public void GateCancelUnlocksTheTitle()
	{
		Returning();
		Start("Title");
		Tap("ForParentsBtn");
		Tap("PGDialog(Clone)/CloseBtn");
		Assert.Null(GameObject.Find("PGDialog(Clone)"));
		Assert.Equal("Title", Application.loadedLevelName);
		Tap("ForParentsBtn");
		Assert.NotNull(GameObject.Find("PGDialog(Clone)"));
	}

	[Fact]
	public void ReviewPassesTheGateThenOpensTheStore()
	{
		Returning();
		SharedSettings.common.enableReviewDialog = true;
		Start("Title");
		// With the review offer on, the gate opens at start under ParentalGate, and the review
		// dialog stays at scale 0 until the code is typed.
		Assert.Equal(0f, GameObject.Find("ReviewDialog").transform.localScale.x);
		TypeCode("ParentalGate/PGDialog(Clone)");
		Assert.Equal(1f, GameObject.Find("ReviewDialog").transform.localScale.x);
		Tap("UIRoot/ReviewDialog/YesBtn");
		Assert.Contains(ReviewLink.uri, Host.openedUrls);
		// Yes opens the store link and clears the flag, so the offer is not made again.
		Assert.False(SharedSettings.common.enableReviewDialog);
	}

	[Fact]
	public void SuitcaseThenTheReviewIsOfferedOnce()
	{
		Returning();
		SharedSettings.common.enableReviewDialog = true;
		Start("Title");
		Tap("ParentalGate/PGDialog(Clone)/CloseBtn");
		Assert.Equal(0f, GameObject.Find("ReviewDialog").transform.localScale.x);
		Assert.Empty(Host.openedUrls);
		// Closing the gate also clears the flag without opening anything, and no gate comes back
		// after the suitcase scene.
		Assert.False(SharedSettings.common.enableReviewDialog);
		Tap("SuitCaseBtn");
		WaitForScene("SuiteCase");
		Assert.Equal(SCContext.startingMode.suitecaseView, SCContext.launch);
		SceneChange.GetGlobalThisComponent().StartLoadLevelWithPopHistory();
		WaitForScene("Title");
		Assert.Null(GameObject.Find("PGDialog(Clone)"));
	}

	[Fact]
	public void BannerPassesTheGateThenOpensTheStore()
	{
		Returning();
		Start("Title");
		Assert.Null(GameObject.Find("ChangeUserBtn"));
		Tap("TopBanner");
		TypeCode("BannerDialogRoot/PGDialog(Clone)");
		Assert.Equal("This will open the app store.\nIs that OK?", Label("BannerDialogRoot/AttentionDialog(Clone)/AttentionTxtLabel").text);
		Tap("BannerDialogRoot/AttentionDialog(Clone)/YesBtn");
		Assert.Contains(ReviewLink.uriToNormalEdition, Host.openedUrls);
		// Each banner answer is recorded with the banner's name. After Cancel the banner's
		// collider is enabled again for the next tap.
		Assert.Contains("event Banner Title.TopBanner YES", GoogleAnalytics.sharedInstance.recorded);
		Tap("TopBanner");
		Tap("BannerDialogRoot/PGDialog(Clone)/CloseBtn");
		Assert.Contains("event Banner Title.TopBanner Cancel", GoogleAnalytics.sharedInstance.recorded);
		Assert.True(GameObject.Find("TopBanner").collider.enabled);

		// The area banner has a dialog of its own: Yes reaches it, not the closed one of the top banner.
		Tap("MapContentsBtn(Chizuko)");
		Tap("MPBtn");
		Tap("SelectAreaBanner");
		TypeCode("BannerDialogRoot/PGDialog(Clone)");
		Tap("BannerDialogRoot/AttentionDialog(Clone)/YesBtn");
		Assert.Contains("event Banner Title.SelectAreaBanner YES", GoogleAnalytics.sharedInstance.recorded);
		Assert.Empty(Host.errors);
	}
}
