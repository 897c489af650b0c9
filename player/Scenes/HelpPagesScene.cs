// The scene "HelpPages" (the pages for parents, behind the title's parents' gate): the menu of
// documents, the links and their attention dialogs, the language and music settings, reset all.
using UnityEngine;

public static class HelpPagesScene
{
	/// <summary>
	/// These three arrays are parallel by index: button name, label key and the function a tap
	/// sends to HPControl. The last row, the how-to button, has no function here.
	/// </summary>
	static readonly string[] menu = { "0_InquiryBtn", "1_CreditBtn", "2_AgreementBtn", "3_ForParentBtn", "4_SumahomamaFbBtn", "6_SumahomamaAppsBtn", "5_HowToBtn" };
	static readonly string[] menuKeys = { "HP_Inquiry", "HP_Credit", "HP_Agreement", "HP_ForParent", "HP_SNS", "HP_Apps", "HP_HowTo" };
	static readonly string[] presses = { "pressInquiryButton", "pressCreditButton", "pressAgreementButton", "pressForParentButton", "pressSmaphomamaclubSNSButton", "pressAppsButton", null };

	public static void Create()
	{
		// This overload gets no parent, so the camera is a root object of the scene.
		Build.InterfaceCamera("GUI Camera");
		GameObject main = Build.Go("HPControl");

		GameObject assets = Build.Go("HelpAssets");
		FlagFlashScene.CreateFader(assets);
		Build.LocalizedLabel("HPTitleLabel", assets, "HP_Title");

		for (int i = 0; i < menu.Length; i++)
		{
			// A null function builds a plain object instead of a button. That is the case only for
			// the how-to entry, whose tap is added through Link below.
			GameObject button = presses[i] == null ? Build.Go(menu[i], assets) : Build.Button(menu[i], assets, main, presses[i]);
			// Every menu button gets a RageSpline, tappable or not.
			Build.Add<RageSpline>(button);
			Build.LocalizedLabel("Label", button, menuKeys[i]);
		}
		// GameObject.Find only finds active objects, so this lookup must follow the loop above
		// that creates 5_HowToBtn. Its link button then sends pressHowToButton to HPControl.
		Link("HowToLinkUrlLabel", GameObject.Find("5_HowToBtn"), main, "pressHowToButton", "https://example.com/howto");

		GameObject contents = Build.Go("ContentsAndDialogs", assets);
		// The contents dialog is built before the lookups further down, which search for objects
		// inside it by path.
		CreateContents(contents, main);
		// This attention dialog answers to HPControl: Yes sends openURL and No sends
		// closeAttentionDialog.
		GameObject attention = Dialog("AttentionDialog", contents);
		Build.Label("AttentionTxtLabel", attention);
		Build.Label("AttentionNoticeLabel", attention);
		Build.Button("YesBtn", attention, main, "openURL");
		Build.Button("NoBtn", attention, main, "closeAttentionDialog");

		// The social links ask through the link redirect, behind the parents' gate.
		GameObject redirect = TitleScene.CreateAttentionDialog();
		// The shared attention dialog is created as a root object, then renamed and moved under
		// the contents.
		redirect.name = "LinkAttentionDialog";
		redirect.transform.parent = contents.transform;
		URLredirect redirector = redirect.GetComponent<URLredirect>();
		redirector.enableParentalGate = true;
		// The gate root is a new, empty object under the contents, created just for this redirect.
		redirector.prentGateRoot = Build.Go("ParentalGate", contents);

		// The path lookup depends on CreateContents having already built 4_SumahomamaFb inside
		// ContentsDilog.
		GameObject sns = GameObject.Find("ContentsDilog/4_SumahomamaFb");
		// Unlike the other links, the social links send openBrowserDialog to the redirect dialog,
		// not to HPControl.
		Link("0_SNSLinkBtn_FB", sns, redirect, "openBrowserDialog", "https://example.com/sns/facebook");
		Link("1_SNSLinkBtn_TW", sns, redirect, "openBrowserDialog", "https://example.com/sns/twitter");

		GameObject back = Build.Button("BackBtn", assets, null, "pressBackButton");
		Build.Add<backToTitle>(back);
		GameObject reset = Build.Button("allresetBtn", assets, main, "pressResetAllButton");
		Build.LocalizedLabel("Label", reset, "HP_ResetAll");
		// The reset confirmation uses the same closed-at-zero dialog as the others. OK and Cancel
		// both report to HPControl.
		GameObject clear = Dialog("AllClearDialog", assets);
		Build.LocalizedLabel("Label", clear, "HP_ResetAllConfirm");
		Build.Button("OKBtn", clear, main, "OnClickOKResetAll");
		Build.Button("CancelBtn", clear, main, "OnClickCancelResetAll");
		// The language and music settings each offer two plain-text choices wired to HPControl,
		// and share one CheckMark object per setting.
		Settings("changeLangBtns", assets, main, "HP_Language", "pressEnglishButton", "English", "pressJapaneseButton", "日本語");
		Settings("changeBGMBtns", assets, main, "HP_BGM", "pressBgmOnButton", "ON", "pressBgmOffButton", "OFF");

		// The sound panel: its button opens the stop marks, which only show the state.
		GameObject sound = Build.Button("SoundBtn", assets, null, "changeBtnsStatus");
		Build.Add<ControlBgmBtnAction>(sound);
		GameObject marks = Build.Go("ControlBgmBtns", sound);
		Build.Button("BgmBtn", marks, sound, "changeBgmStatus");
		Build.Button("EffectBtn", marks, sound, "changeEffectStatus");
		Build.Go("stopMarkBgm", marks);
		Build.Go("stopMarkEffect", marks);
		// The inner marks panel is built inactive.
		marks.SetActive(false);

		// HPmain is added only after every button that targets HPControl has been built.
		Build.Add<HPmain>(main);
		Build.Add<HelpPage.HelpPageSceneFreeEditionSwitcher>(Build.Go("FreeEditionSwitcher"));
	}

	/// <summary>The content dialog and its six documents, closed at scale zero.</summary>
	static void CreateContents(GameObject contents, GameObject main)
	{
		GameObject dialog = Dialog("ContentsDilog", contents);
		// The close button sends closeDialog to HPControl.
		Build.Button("CloseBtn", dialog, main, "closeDialog");

		// The mail label is built with an empty address, unlike the store links.
		Link("MailLabel", Build.Go("0_Inquiry", dialog), main, "openMailerCheck", "");
		GameObject logo = Build.Go("logo", Build.Go("1_Credit", dialog));
		Build.Go("LogoJP", logo);
		Build.Go("LogoEN", logo);

		GameObject terms = Build.Go("ScrollText", Build.Go("2_Agreement", dialog));
		// The agreement scroll area gets a UIPanel and a UIDraggablePanel. The parents' note gets
		// neither.
		Build.Add<UIPanel>(terms);
		Build.Add<UIDraggablePanel>(terms);
		GameObject note = Build.Go("ScrollText", Build.Go("3_ForParent", dialog));
		// Each language adds one page to the agreement, with two labels, and one page to the
		// parents' note, with one label.
		foreach (string lang in new[] { "JP", "EN" })
		{
			GameObject page = Build.Go("Contents" + lang, terms);
			Build.Label("TOULabel0", page);
			Build.Label("TOULabel1", page);
			Build.Label("MessageLabel0", Build.Go("Contents" + lang, note));
		}
		Build.Go("4_SumahomamaFb", dialog);

		GameObject apps = Build.Go("6_SumahomamaApps", dialog);
		foreach (string row in new[] { "DLContents_TS", "DLContents_UE" })
		{
			GameObject links = Build.Go(row, apps);
			// Substring(11) drops the 11-character "DLContents_" prefix, so each row adds its own
			// suffix, TS or UE, to all three store addresses.
			Link("URL(iOS)Label", links, main, "openStoreCheck", "https://example.com/store/ios/" + row.Substring(11));
			Link("URL(Android)Label", links, main, "openStoreCheck", "https://example.com/store/android/" + row.Substring(11));
			Link("URL(Amazon)Label", links, main, "openStoreCheck", "https://example.com/store/amazon/" + row.Substring(11));
		}
		// This finds the UE row by path, so it must follow the loop that created it. It adds one
		// extra label to that row only.
		Build.Label("ForIphoneLabel", GameObject.Find("6_SumahomamaApps/DLContents_UE"));
		// DLContents_UEHD gets no links.
		Build.Go("DLContents_UEHD", apps);
	}

	/// <summary>A dialog that scales up from zero over a full-screen collider.</summary>
	static GameObject Dialog(string name, GameObject parent)
	{
		GameObject dialog = Build.Go(name, parent);
		// The dialog is closed by a scale of zero on x and y, with z kept at 1.
		dialog.transform.localScale = new Vector3(0f, 0f, 1f);
		Build.Add<BoxCollider>(dialog);
		TweenScale tween = Build.Add<TweenScale>(dialog);
		tween.duration = 0.2f;
		// Both ends of the tween start at the closed scale, so playing it leaves the dialog closed
		// until its target is changed.
		tween.from = tween.to = new Vector3(0f, 0f, 1f);
		return dialog;
	}

	/// <summary>A tapped label that hands itself, holding its address, to the function.</summary>
	static void Link(string name, GameObject parent, GameObject target, string function, string address)
	{
		GameObject link = Build.Button(name, parent, target, function);
		// The button's label text is the address itself. A link created with an empty address
		// shows empty text.
		Build.Add<UILabel>(link).text = address;
	}

	/// <summary>A setting: its title, two choices and the check mark that moves between them.</summary>
	static void Settings(string name, GameObject parent, GameObject main, string titleKey, string press0, string text0, string press1, string text1)
	{
		GameObject settings = Build.Go(name, parent);
		// A single CheckMark is shared by the two choices of this setting.
		Build.Go("CheckMark", settings);
		Build.Label("Label", Build.Button("TagBtn0", settings, main, press0), text0);
		Build.Label("Label", Build.Button("TagBtn1", settings, main, press1), text1);
		// The title's label is keyed by titleKey, while the two choice labels show the literal
		// texts passed in.
		Build.LocalizedLabel("Label", Build.Go("TagBtnTitle", settings), titleKey);
	}
}
