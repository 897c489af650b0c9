/*
 * Drives the help pages by taps. Documents open inside ContentsDilog, which is scaled to one when
 * open and flattened to zero on x and y when closed. External links wait for a confirmation, and
 * sometimes a parental code, before Host.openedUrls records them. Settings are proven by Restart
 * and reading them back. Reset all is judged byte for byte against each user's stored file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The help pages for parents: documents, links, settings, reset all, back.
public class HelpPagesTests : GameTest
{
	/// <summary>
	/// A menu button's fill alpha drops to 0.8 while its document is open and returns to 1 when the
	/// document closes.
	/// </summary>
	static float MenuAlpha(string button)
	{
		return GameObject.Find(button).GetComponent<RageSpline>().fillColor1.a;
	}

	[Fact]
	public void DocumentOpensOverTheMenuAndCloses()
	{
		Start("HelpPages");
		Tap("2_AgreementBtn");
		Assert.Equal(Vector3.one, GameObject.Find("ContentsDilog").transform.localScale);
		Assert.StartsWith("Terms of use (free edition)", Text("2_Agreement/ScrollText/ContentsEN/TOULabel0"));
		// Only the English contents exist under the default language.
		Assert.Null(GameObject.Find("2_Agreement/ScrollText/ContentsJP"));
		Assert.Equal(0.8f, MenuAlpha("2_AgreementBtn"));
		Tap("1_CreditBtn");
		// While a document is open, tapping another menu button opens nothing.
		Assert.Null(GameObject.Find("ContentsDilog/1_Credit"));
		Tap("ContentsDilog/CloseBtn");
		Assert.Equal(new Vector3(0f, 0f, 1f), GameObject.Find("ContentsDilog").transform.localScale);
		Assert.Null(GameObject.Find("ContentsDilog/2_Agreement"));
		Assert.Equal(1f, MenuAlpha("2_AgreementBtn"));
		Tap("3_ForParentBtn");
		Assert.StartsWith("To parents", Text("3_ForParent/ScrollText/ContentsEN/MessageLabel0"));
	}

	[Fact]
	public void LinksAskFirstThenOpen()
	{
		Start("HelpPages");
		Tap("HowToLinkUrlLabel");
		Assert.Equal("This will open the web browser.\nIs that OK?", Text("AttentionDialog/AttentionTxtLabel"));
		Tap("AttentionDialog/NoBtn");
		// Answering No opens no URL at all.
		Assert.Empty(Host.openedUrls);
		Tap("0_InquiryBtn");
		Tap("0_Inquiry/MailLabel");
		Tap("AttentionDialog/YesBtn");
		Assert.StartsWith("mailto:support@example.com?subject=Question%20about%20the%20world%20geography%20game%20-%20edition%3AFREE&body=Please%20write", Host.openedUrls.Last());
		// The mail body must carry the platform and language, URL-encoded.
		Assert.Contains("Platform%3A%20LinuxPlayer%0ALanguage%3A%20English", Host.openedUrls.Last());
		Tap("ContentsDilog/CloseBtn");
		Tap("4_SumahomamaFbBtn");
		Tap("1_SNSLinkBtn_TW");
		// The social link first needs the code typed into the parental gate dialog. Only then does
		// its own confirmation appear.
		TitleJobsTests.TypeCode("ParentalGate/PGDialog(Clone)");
		Tap("LinkAttentionDialog/YesBtn");
		Assert.Equal("https://example.com/sns/twitter", Host.openedUrls.Last());
	}

	[Fact]
	public void SettingsAreSavedAndBackReturnsToTheTitle()
	{
		TitleJobsTests.Returning();
		Start("Title");
		Tap("ForParentsBtn");
		TitleJobsTests.TypeCode("PGDialog(Clone)");
		WaitForScene("HelpPages");
		// TagBtn1 is the second choice in each group: Japanese, and background music off, as the
		// checks after Restart confirm.
		Tap("changeLangBtns/TagBtn1");
		Tap("changeBGMBtns/TagBtn1");
		Assert.Equal("ほごしゃの かたへ", Text("HPTitleLabel"));
		// Switching language also reloads the country names, not only the page labels.
		Assert.Equal("モンゴル", CountriesInfo.SharedInstance.GetCountryWithCode("MNG").countryName);
		Tap("BackBtn");
		WaitForScene("Title");
		Assert.False(GameObject.Find("MainController").audio.enabled);
		Assert.Contains("event language", GoogleAnalytics.sharedInstance.recorded);
		// Values still present after Restart must have been saved, not just held in memory.
		Restart();
		Assert.Equal(SystemLanguage.Japanese, SharedSettings.common.language);
		Assert.False(SharedSettings.common.enableBGM);
	}

	[Fact]
	public void ResetAllPutsEveryUserBackToDefaults()
	{
		UserSettings[] users = SharedSettings.users;
		// Each user is synchronized first so that its file exists. The bytes are kept by position,
		// and the loop at the end reads them back with id 0 to 2, which needs three users in id
		// order.
		byte[][] defaults = users.Select(user => { user.Synchronize(); return File.ReadAllBytes(UserSettings.dBPath(user.userId.id)); }).ToArray();
		foreach (UserSettings user in users)
		{
			user.userId.name = "Kid" + user.userId.id;
			user.Synchronize();
			// An 8-byte photo file is planted for each user so the reset can be seen deleting it.
			File.WriteAllBytes(Path.Combine(dataPath, "user_photo_" + user.userId.id + ".png"), new byte[8]);
		}
		SharedSettings.common.loginUserID = 2;
		SharedSettings.common.language = SystemLanguage.Japanese;
		Start("HelpPages");
		Tap("allresetBtn");
		// Cancel must leave everything untouched, including login user 2.
		Tap("AllClearDialog/CancelBtn");
		Assert.Equal(2, SharedSettings.common.loginUserID);
		Tap("allresetBtn");
		Tap("AllClearDialog/OKBtn");
		Restart();
		Assert.Equal(0, SharedSettings.common.loginUserID);
		Assert.Equal(SystemLanguage.English, SharedSettings.common.language);
		for (int id = 0; id < 3; id++)
		{
			Assert.Equal(defaults[id], File.ReadAllBytes(UserSettings.dBPath(id)));
			Assert.False(File.Exists(Path.Combine(dataPath, "user_photo_" + id + ".png")));
		}
	}
}
