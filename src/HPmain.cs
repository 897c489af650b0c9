/*
 * Drives a help and settings screen: menu buttons open one shared contents dialog showing the
 * matching text, and links inside it raise a confirmation dialog before the mail client or browser
 * is launched. Language and BGM buttons write to the shared settings and save them, and a reset
 * button asks for confirmation before resetting common and per-user settings. Awake collects scene
 * objects by name, then Start hides the dialogs, places the edge buttons for the screen's aspect
 * and applies language- and platform-dependent visibility. The isLockoutButton flag is shared
 * state: the dialog openers set it and the closers clear it, so menu presses are ignored while a
 * dialog is up.
 */
using UnityEngine;

public class HPmain : MonoBehaviour {

    /// <summary>
    /// Values 0 to 6 index the per-menu arrays, so the enum order must match the array slots; the
    /// numeric prefixes in the scene object names do not follow it, since apps maps to "6_" and
    /// howto to "5_".
    /// </summary>
    private enum kinds
    {
        inquiry,
        credit,
        agreement,
        forParents,
        smaphomam,
        apps,
        howto,
    }

    private SceneChange _sceneChange;
    /// <summary>
    /// Seven buttons, but dialogTexts has only six slots because howto has no dialog text; its
    /// button goes straight to the URL confirmation dialog.
    /// </summary>
    private GameObject[] buttonObject = new GameObject[7];
    private GameObject[] dialogTexts = new GameObject[6];
    private GameObject[] labelObject = new GameObject[7];
    private GameObject contentsDialog;
    private GameObject attentionDialog;
    private GameObject attentionDialogLabel;			// 注意ダイアログ(メール、ブラウザ起動時) テキスト
    private GameObject attentionDialogNoticeLabel;		// 注意ダイアログ(メール、ブラウザ起動時) テキスト
    private GameObject backButton;
    private GameObject backButton2;						// 戻るボタン(両サイドではないボタン)
    private GameObject attentionYesButton;
    private GameObject attentionNoButton;
    private GameObject resetAllButton;					// 初期化ボタン
    private GameObject resetAllDialog;					// 設定初期化ダイアログ
    private int selectedKindsId;
    private GameObject checkMark;
    private GameObject _bgmCheckMark;     		// BGMチェックマーク
    private GameObject helpTitleLabel;        	// ヘルプタイトル
    private GameObject allResetLabel;					// 設定初期化ボタンラベル
    private GameObject languageLabel;					// 表示言語ボタンタイトル
    private GameObject englishLabel;					// 表示言語ボタン 英語ラベル
    private GameObject japaneseLabel;					// 表示言語ボタン 日本語ラベル
    private GameObject inquiryMailLabel;				// お問い合わせダイアログ アドレスラベル
    private GameObject _bgmOnLabel;        // BGM ON ラベル
    private GameObject _bgmOffLabel;       // BGM OFF ラベル
    private GameObject _bgmTitleLabel;     // BGMタイトル ラベル
    private GameObject logoJP;
    private GameObject logoEN;
    private GameObject agreementJP;
    private GameObject agreementEN;
    private GameObject HowToUrlLabel;
    private GameObject messageJP;
    private GameObject messageEN;
    private GameObject downloadUEPlusObj;
    private GameObject downloadUEPlusHDObj;
    private GameObject appURLIOS0;
    private GameObject appURLAND0;
    private GameObject appURLAMZ0;
    private GameObject appURLIOS1;
    private GameObject appURLAND1;
    private GameObject appURLAMZ1;
    private GameObject appURLIOS2;
    private GameObject appURLAND2;
    private GameObject appForiPhoneLabel;
    /// <summary>
    /// Label text captured when a confirmation dialog opens, later used as the mail address or URL
    /// once Yes is pressed.
    /// </summary>
    string URIstring;
    public int debugIntData;
    public string debugStringData;
    /// <summary>
    /// Set when the contents dialog, the reset dialog or a direct URL dialog opens, and cleared by
    /// their matching close; while it is set, every menu press method returns at once.
    /// </summary>
    bool isLockoutButton=false;
    /// <summary>
    /// Lets closeAttentionDialog clear the lock only when the confirmation dialog was opened
    /// straight from the menu; when it was opened from inside a contents dialog, that dialog keeps
    /// the lock.
    /// </summary>
    bool isDirectOpenUrlDialog = false;				// ボタン連打チェック時に使用
    static backToTitle.DelegateOnClickBackButton		et;

	/// <summary>
	/// Looked up again on each access with nothing cached; callers copy it into a local once per
	/// method, and the lookup needs an object named HelpAssets to exist.
	/// </summary>
	private FFFaderScreen faderScreen
    {
        get
        {
            return GameObject.Find("HelpAssets").transform.FindChild("FaderScreen").GetComponent<FFFaderScreen>();
        }
    }

	void Awake ()
	{
        // Runs in Awake because GameObject.Find only returns active objects, so the lookups must
        // happen before Start hides the dialog texts.
        initObjects();
	}

	// Use this for initialization
	void Start () {
        // The order matters: downloadUECheck sets the HD group by language, and
        // downloadAppLinkCheck may then override it per platform.
        initStatus();
        logoCheck();
        downloadUECheck();
        downloadAppLinkCheck();
    }

    void Update()
    {
    }

    private void pressInquiryButton()
    {
        // Same guard as every other menu handler: a press is dropped while any dialog holds the
        // lock.
        if (isLockoutButton)
        {
            return;
        }
        selectedKindsId = (int)kinds.inquiry;
        openDialog();
    }

    private void pressCreditButton()
    {
        if (isLockoutButton)
        {
            return;
        }
        selectedKindsId = (int)kinds.credit;
        openDialog();
    }

    private void pressAgreementButton()
    {
        if (isLockoutButton)
        {
            return;
        }

        // Exactly one of the two language blocks is shown; every language other than Japanese gets
        // the English text.
        agreementJP.SetActive(SharedSettings.common.language == SystemLanguage.Japanese);
        agreementEN.SetActive(SharedSettings.common.language != SystemLanguage.Japanese);
        selectedKindsId = (int)kinds.agreement;

        // Scrolls the agreement panel by its current clip center y plus 72 units, each time before
        // the dialog opens.
        UIDraggablePanel panel = dialogTexts[(int)kinds.agreement].transform.FindChild("ScrollText").GetComponent<UIDraggablePanel>();
        panel.MoveRelative(new Vector3(0.0f, panel.panel.clipRange.y + 72.0f, 0.0f));

        openDialog();
    }

    private void pressForParentButton()
    {
        if (isLockoutButton)
        {
            return;
        }
        messageJP.SetActive(SharedSettings.common.language == SystemLanguage.Japanese);
        messageEN.SetActive(SharedSettings.common.language != SystemLanguage.Japanese);
        selectedKindsId = (int)kinds.forParents;
        openDialog();
    }

    private void pressAppsButton()
    {
        if (isLockoutButton)
        {
            return;
        }
        selectedKindsId = (int)kinds.apps;
        openDialog();
    }

    private void pressSmaphomamaclubSNSButton()
    {
        if (isLockoutButton)
        {
            return;
        }

        // The null check tolerates a scene without this child; when present it is shown only for
        // non-Japanese languages.
        Transform enSNS = dialogTexts[(int)kinds.smaphomam].transform.FindChild("1_SNSLinkBtn_TW");
        if (enSNS)
        {
            enSNS.gameObject.SetActive(SharedSettings.common.language != SystemLanguage.Japanese);
        }
        selectedKindsId = (int)kinds.smaphomam;
        openDialog();
    }

    private void pressResetAllButton()
    {
        if (isLockoutButton)
        {
            return;
        }
        resetAllDialog.SetActive(true);
        // One TweenScale serves both open and close, so from and to are set again before each
        // play: here 0 to 1 on x and y, with z held at 1.
        var tween = resetAllDialog.GetComponent<TweenScale>();
        tween.from = new Vector3(0, 0, 1);
        tween.to = new Vector3(1, 1, 1);
        tween.Play(true);
        tween.Reset();

        // Locks the menu until closeResetAllWarningDialog runs from either Cancel or OK.
        isLockoutButton = true;

        // モザイク
        var faderScreen = this.faderScreen;
        if(faderScreen)
        {
            // Dims the screen from 0 to 0.75 using the tween's duration and delay, so the dim runs
            // alongside the scale animation.
            faderScreen.StartFade(Color.black, 0.0f, 0.75f, tween.duration, tween.delay);
        }
    }
    private void OnClickCancelResetAll()
    {
        closeResetAllWarningDialog();
    }
    private void OnClickOKResetAll()
    {
        // Closes the dialog and unlocks the menu first; the reset below then runs with the dialog
        // already closing.
        closeResetAllWarningDialog();
		if (DebugUtil.IsEnable())
		{
			DebugUtil.Log(SharedSettings.common.ToString());
			foreach (var user in SharedSettings.users)
			{
				DebugUtil.Log(user.ToString());
			}
		}
		
        // Resets the common settings and then every user entry; the debug dumps before and after
        // show the change only when debugging is enabled.
        SharedSettings.common.Reset();
        foreach (var user in SharedSettings.users)
        {
            user.Reset();
        }

        // Re-applies a language from the device language: Japanese devices get Japanese and any
        // other language gets English, which also refreshes the page labels.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            pressJapaneseButton();
        }
        else
        {
            pressEnglishButton();
        }
        
		if (DebugUtil.IsEnable())
		{
			DebugUtil.Log(SharedSettings.common.ToString());
			foreach (var user in SharedSettings.users)
			{
				DebugUtil.Log(user.ToString());
			}
		}
    }
    private void closeResetAllWarningDialog()
    {
        // Reverse of the opening tween (scale 1 to 0) plus a fade from 0.75 back to 0; this is the
        // only place that clears the lock taken by pressResetAllButton.
        var tween = resetAllDialog.GetComponent<TweenScale>();
        tween.from = new Vector3(1, 1, 1);
        tween.to = new Vector3(0, 0, 1);
        tween.Play(true);
        tween.Reset();

        // モザイク解除
        var faderScreen = this.faderScreen;
        if (faderScreen)
        {
            faderScreen.StartFade(Color.black, 0.75f, 0.0f, tween.duration, tween.delay);
        }

        isLockoutButton = false;
    }
    private void pressEnglishButton()
    {
        // The check mark sits at x = -300 for English and at the origin for Japanese; initStatus
        // uses the same positions.
        checkMark.transform.localPosition = new Vector3(-300.0f,  0.0f, 0.0f);
        changeLanguage(SystemLanguage.English);
        refreshTopPage();//メニューの表示更新
    }

    private void pressJapaneseButton()
    {
        checkMark.transform.localPosition = Vector3.zero;
        changeLanguage(SystemLanguage.Japanese);
        refreshTopPage();//メニューの表示更新
    }

    /// <summary>
    /// Choosing the language already set returns before anything is saved, but the caller still
    /// refreshes the page.
    /// </summary>
    private void changeLanguage(SystemLanguage lang)
    {
        if (SharedSettings.common.language == lang)
        {
            return;
        }
        
        // Updates the live localization, the stored setting (saved by Synchronize) and the country
        // info in turn, so all three agree on the new language.
        Localization.instance.currentLanguage = lang.ToString();
        SharedSettings.common.language = lang;
        SharedSettings.common.Synchronize();
        
        CountriesInfo.SharedInstance.SetLanguageFromSettings();
    }

    private void pressBgmOnButton() {          // BGM ONボタン押下時の処理
        // Same position scheme as the language mark: x = -300 means BGM on and the origin means
        // off; each press saves at once.
        _bgmCheckMark.transform.localPosition = new Vector3(-300.0f,  0.0f, 0.0f);
        SharedSettings.common.enableBGM = true;
        SharedSettings.common.Synchronize();
    }

    private void pressBgmOffButton() {         // BGM OFFボタン押下時の処理
        _bgmCheckMark.transform.localPosition = Vector3.zero;
        SharedSettings.common.enableBGM = false;
        SharedSettings.common.Synchronize();
    }

    /// <summary>
    /// Turning each object off and then back on re-runs Unity's disable and enable callbacks on it
    /// and its children, so any component that reads the language when enabled sees the new one.
    /// </summary>
    private void refreshTopPage()
    {
        helpTitleLabel.SetActive(false);       // ヘルプのタイトル
        allResetLabel.SetActive(false);        // 全て初期化ボタンのラベル
        languageLabel.SetActive(false);        // 表示言語のタイトル
        englishLabel.SetActive(false);         // 英語
        japaneseLabel.SetActive(false);        // 日本語
        _bgmOnLabel.SetActive(false);          // BGM ONラベル
        _bgmOffLabel.SetActive(false);         // BGM OFFラベル
        _bgmTitleLabel.SetActive(false);       // BGMのタイトル
        for (int i = 0; i < 7; i++)
        {
            labelObject[i].SetActive(false);   // 各メニューボタンのラベル
        }
        resetAllDialog.SetActive(false);       // 全て初期化ボタンのダイアログ
        attentionNoButton.SetActive(false);    // 注意ダイアログ Noボタン
        attentionYesButton.SetActive(false);   // 注意ダイアログ Yesボタン
        HowToUrlLabel.SetActive(false);

        /// ラベルのアクティブ化
        helpTitleLabel.SetActive(true);        // ヘルプのタイトル
        allResetLabel.SetActive(true);         // 全て初期化ボタンのラベル
        languageLabel.SetActive(true);         // 表示言語のタイトル
        englishLabel.SetActive(true);          // 英語
        japaneseLabel.SetActive(true);         // 日本語
        _bgmOnLabel.SetActive(true);           // BGM ONラベル
        _bgmOffLabel.SetActive(true);          // BGM OFFラベル
        _bgmTitleLabel.SetActive(true);        // BGMのタイトル
        for (int i = 0; i < 7; i++)
        {
            labelObject[i].SetActive(true);    // 各メニューボタンのラベル
        }
        resetAllDialog.SetActive(true);        // 全て初期化ボタンのダイアログ
        attentionNoButton.SetActive(true);     // 注意ダイアログ Noボタン
        attentionYesButton.SetActive(true);    // 注意ダイアログ Yesボタン
        HowToUrlLabel.SetActive(true);

        // Runs the same language- and platform-dependent visibility steps as Start, in the same
        // order, after the labels come back.
        logoCheck();
        downloadUECheck();
        downloadAppLinkCheck();
    }

    //　子供会員ロゴチェック
    private void logoCheck()
    {
        // Exactly one logo in the credit dialog is active: the Japanese logo for Japanese, the
        // English logo otherwise.
        logoJP.SetActive(SharedSettings.common.language == SystemLanguage.Japanese);
        logoEN.SetActive(SharedSettings.common.language != SystemLanguage.Japanese);
    }
    
    //　スマほ無課金版ダウンロードプレゼント
    private void downloadUECheck()
    {
        // Both download groups show only for Japanese; downloadAppLinkCheck may then hide or show
        // the HD group again.
        downloadUEPlusObj.SetActive(SharedSettings.common.language == SystemLanguage.Japanese);
        downloadUEPlusHDObj.SetActive(SharedSettings.common.language == SystemLanguage.Japanese);
    }
    private void downloadAppLinkCheck()
    {
        // Picks one store link per row from the OS and device model strings. Row 0 is always set
        // on Android and iPhone, and row 1 only for Japanese because the group holding it is
        // hidden otherwise. Any other OS only hides the for-iPhone label and leaves the links as
        // the scene has them.
        if (SystemInfo.operatingSystem.Contains("Android"))
        {
            // An Android device whose model string contains either of the two checked names gets
            // the third store link; any other Android device gets the Android link.
            if (SystemInfo.deviceModel.Contains("Amazon") || SystemInfo.deviceModel.Contains("Kindle"))
            {
                // Android Amazon サイト
                appURLIOS0.SetActive(false);
                appURLAND0.SetActive(false);
                appURLAMZ0.SetActive(true);
                if (SharedSettings.common.language == SystemLanguage.Japanese)
                {
                    appURLIOS1.SetActive(false);
                    appURLAND1.SetActive(false);
                    appURLAMZ1.SetActive(true);
                    appForiPhoneLabel.SetActive(false);
                    downloadUEPlusHDObj.SetActive(false);
                }
            }
            else
            {
                // Android GooglePlay サイト
                appURLIOS0.SetActive(false);
                appURLAND0.SetActive(true);
                appURLAMZ0.SetActive(false);
                if (SharedSettings.common.language == SystemLanguage.Japanese)
                {
                    appURLIOS1.SetActive(false);
                    appURLAND1.SetActive(true);
                    appURLAMZ1.SetActive(false);
                    appForiPhoneLabel.SetActive(false);
                    downloadUEPlusHDObj.SetActive(false);
                }
            }
        }
        else if (SystemInfo.operatingSystem.Contains("iPhone"))
        {
            // iPhone Store サイト
            appURLIOS0.SetActive(true);
            appURLAND0.SetActive(false);
            appURLAMZ0.SetActive(false);
            if (SharedSettings.common.language == SystemLanguage.Japanese)
            {
                appURLIOS1.SetActive(true);
                appURLAND1.SetActive(false);
                appURLAMZ1.SetActive(false);
                appForiPhoneLabel.SetActive(true);
                downloadUEPlusHDObj.SetActive(true);
            }
        }else {
            // PCブラウザ表示 リンク切れつつ既存リンク表示
            appForiPhoneLabel.SetActive(false);
        }
    }
    private void openDialog()
    {
        // selectedKindsId must already hold the menu being opened; it indexes both arrays here and
        // again in closeDialog, so it must not change while the dialog is open.
        MapCommonControls.setSplineAlpha(buttonObject[selectedKindsId], 0.8f);
        dialogTexts[selectedKindsId].SetActive(true);

        // Scales the shared contents dialog from 0 to 1 with a matching fade, as the reset dialog
        // does.
        var tween = contentsDialog.GetComponent<TweenScale>();
        tween.from = new Vector3(0, 0, 1);
        tween.to = new Vector3(1, 1, 1);
        tween.Play(true);
        tween.Reset();
        
        // モザイク
        var faderScreen = this.faderScreen;
        if (faderScreen)
        {
            faderScreen.StartFade(Color.black, 0.0f, 0.75f, tween.duration, tween.delay);
        }

        isLockoutButton = true;
    }

    private void closeDialog()
    {
        var tween = contentsDialog.GetComponent<TweenScale>();
        tween.from = new Vector3(1, 1, 1);
        tween.to = new Vector3(0, 0, 1);
        tween.Play(true);
        tween.Reset();

        // Restores the button's alpha from 0.8 to 1 and hides that menu's text, so the next
        // openDialog starts from a clean dialog.
        MapCommonControls.setSplineAlpha(buttonObject[selectedKindsId], 1.0f);
        dialogTexts[selectedKindsId].SetActive(false);

        // モザイク
        var faderScreen = this.faderScreen;
        if (faderScreen)
        {
            faderScreen.StartFade(Color.black, 0.75f, 0.0f, tween.duration, tween.delay);
        }

        // Clears the lock whether the contents dialog was opened from a menu button or not.
        isLockoutButton = false;
    }

    private void openAttentionDialog()
    {
        // Only animates the dialog; it does not touch the lock, which the caller sets if needed.
        var tween = attentionDialog.GetComponent<TweenScale>();
        tween.from = new Vector3(0, 0, 1);
        tween.to = new Vector3(1, 1, 1);
        tween.Play(true);
        tween.Reset();
    }

    private void closeAttentionDialog()
    {
        var tween = attentionDialog.GetComponent<TweenScale>();
        tween.from = new Vector3(1, 1, 1);
        tween.to = new Vector3(0, 0, 1);
        tween.Play(true);
        tween.Reset();

        // Clears both flags only for a dialog opened straight from the menu, leaving an underlying
        // contents dialog locked.
        if (isDirectOpenUrlDialog)
        {
            isLockoutButton = isDirectOpenUrlDialog = false;
        }
    }

    private void openMailerCheck(GameObject go)
    {
        // Reads the address from the tapped label's text, so the label content is the mail target.
        URIstring = go.GetComponent<UILabel>().text;
        attentionDialogLabel.GetComponent<UILabel>().text = Localization.instance.Get("HP_AttentionMailer");
        attentionDialogNoticeLabel.GetComponent<UILabel>().text = Localization.instance.Get("HP_AttentionNoticeMailer");
        // The Yes button sends the message named here, so Yes calls openMailer; the URL and store
        // variants set it to openURL.
        attentionYesButton.GetComponent<UIButtonMessage>().functionName = "openMailer";
        openAttentionDialog();
    }

    private void pressHowToButton(GameObject go)
    {
        if (isLockoutButton)
        {
            return;
        }
        // Locks the menu and marks this as a direct dialog so closing it unlocks again, since no
        // contents dialog is open underneath.
        isLockoutButton = isDirectOpenUrlDialog = true;
        openURLCheck(go);
    }

    private void openURLCheck(GameObject go)
    {
        // Same flow as openMailerCheck, but Yes opens the label text as a URL and the notice line
        // is blanked.
        URIstring = go.GetComponent<UILabel>().text;
        attentionDialogLabel.GetComponent<UILabel>().text = Localization.instance.Get("HP_AttentionBrowser");
        attentionDialogNoticeLabel.GetComponent<UILabel>().text = string.Empty;
        attentionYesButton.GetComponent<UIButtonMessage>().functionName = "openURL";
        openAttentionDialog();
    }

    private void openStoreCheck(GameObject go)
    {
        // Same as openURLCheck except for the warning text shown.
        URIstring = go.GetComponent<UILabel>().text;
        attentionDialogLabel.GetComponent<UILabel>().text = Localization.instance.Get("HP_AttentionStore");
        attentionDialogNoticeLabel.GetComponent<UILabel>().text = string.Empty;
        attentionYesButton.GetComponent<UIButtonMessage>().functionName = "openURL";
        openAttentionDialog();
    }

    private void openMailer()
    {
        closeAttentionDialog();

        string subject = Localization.instance.Get("HP_MailSubject");
        // Appends "FREE" to the localized subject before escaping.
        subject += "FREE";
        string body = Localization.instance.Get("HP_MailBody");
        // The localized body is a format string whose four placeholders take platform, system
        // language, device model and OS, in that order.
        string systemInfo = string.Format(body, Application.platform, Application.systemLanguage, SystemInfo.deviceModel,SystemInfo.operatingSystem);

        // EscapeURL encodes spaces as '+', which a mailto link would not read as a space, so they
        // are swapped for %20; "a b" becomes "a+b" and then "a%20b".
        subject = WWW.EscapeURL(subject).Replace("+", "%20");
        systemInfo = WWW.EscapeURL(systemInfo).Replace("+", "%20");

        Application.OpenURL("mailto:" + URIstring + "?subject=" + subject + "&body=" + systemInfo);
    }

    private void openURL()
    {
        closeAttentionDialog();

        // Opens whatever text was captured from the tapped label when the dialog opened.
        Application.OpenURL(URIstring);
    }

    private void scrollTxtReturnTop()
    {
    }
    private void initObjects()
    {
        // 各ボタンオブジェクト
        buttonObject[(int)kinds.inquiry] = GameObject.Find("0_InquiryBtn");
        // All seven lookups must succeed, because the label loop below dereferences each slot.
        buttonObject[(int)kinds.credit] = GameObject.Find("1_CreditBtn");
        buttonObject[(int)kinds.agreement] = GameObject.Find("2_AgreementBtn");
        buttonObject[(int)kinds.forParents] = GameObject.Find("3_ForParentBtn");
        buttonObject[(int)kinds.smaphomam] = GameObject.Find("4_SumahomamaFbBtn");
        buttonObject[(int)kinds.apps] = GameObject.Find("6_SumahomamaAppsBtn");
        buttonObject[(int)kinds.howto] = GameObject.Find("5_HowToBtn");

        // 各コンテンツダイアログ(大)
        contentsDialog = GameObject.Find("ContentsDilog");
        // 各ボタンが呼び起こす説明テキストオブジェクト
        dialogTexts[(int)kinds.inquiry] = GameObject.Find("ContentsDilog/0_Inquiry");
        // Paths are under ContentsDilog, so they resolve only while that dialog and its children
        // are active at Awake.
        dialogTexts[(int)kinds.credit] = GameObject.Find("ContentsDilog/1_Credit");
        dialogTexts[(int)kinds.agreement] = GameObject.Find("ContentsDilog/2_Agreement");
        dialogTexts[(int)kinds.forParents] = GameObject.Find("ContentsDilog/3_ForParent");
        dialogTexts[(int)kinds.smaphomam] = GameObject.Find("ContentsDilog/4_SumahomamaFb");
        dialogTexts[(int)kinds.apps] = GameObject.Find("ContentsDilog/6_SumahomamaApps");

        // 子供会員ロゴ表示
        logoJP = dialogTexts[(int)kinds.credit].transform.FindChild("logo/LogoJP").gameObject;
        logoEN = dialogTexts[(int)kinds.credit].transform.FindChild("logo/LogoEN").gameObject;

        // 利用規約 ダイアログ群
        agreementJP = dialogTexts[(int)kinds.agreement].transform.FindChild("ScrollText/ContentsJP").gameObject;
        agreementEN = dialogTexts[(int)kinds.agreement].transform.FindChild("ScrollText/ContentsEN").gameObject;

        // 保護者様へ ダイアログ群
        messageJP = dialogTexts[(int)kinds.forParents].transform.FindChild("ScrollText/ContentsJP").gameObject;
        messageEN = dialogTexts[(int)kinds.forParents].transform.FindChild("ScrollText/ContentsEN").gameObject;


        // 無料＋ダウンロードリンク
        appURLIOS0 = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_TS" + "/URL(iOS)Label").gameObject;
        // Row 0 links live under DLContents_TS and row 1 links under DLContents_UE, one label per
        // store.
        appURLAND0 = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_TS" + "/URL(Android)Label").gameObject;
        appURLAMZ0 = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_TS" + "/URL(Amazon)Label").gameObject;
        appURLIOS1 = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_UE" + "/URL(iOS)Label").gameObject;
        appURLAND1 = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_UE" + "/URL(Android)Label").gameObject;
        appURLAMZ1 = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_UE" + "/URL(Amazon)Label").gameObject;

        // 注意ダイアログ
        attentionDialog = GameObject.Find("AttentionDialog");
        // The Yes and No buttons are looked up here so refreshTopPage can toggle them and the
        // check methods can retarget Yes.
        attentionDialogLabel = attentionDialog.transform.FindChild("AttentionTxtLabel").gameObject;
        attentionDialogNoticeLabel = attentionDialog.transform.FindChild("AttentionNoticeLabel").gameObject;
        attentionYesButton = attentionDialog.transform.FindChild("YesBtn").gameObject;
        attentionNoButton = attentionDialog.transform.FindChild("NoBtn").gameObject;

        //　無料＋を無料でダウンロードAmazon参照
        downloadUEPlusObj = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_UE").gameObject;
        // The for-iPhone label starts hidden; only the iPhone branch of downloadAppLinkCheck shows
        // it again.
        downloadUEPlusHDObj = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_UEHD").gameObject;
        appForiPhoneLabel = dialogTexts[(int)kinds.apps].transform.FindChild("DLContents_UE/ForIphoneLabel").gameObject;
        appForiPhoneLabel.SetActive(false);

        // バックボタンのオブジェクト
        backButton = GameObject.Find("BackBtn");
        // Needs backButton assigned on the line above.
        SetBackToHomeDelegate();
        // 初期化ボタン
        resetAllButton = GameObject.Find("allresetBtn");
        resetAllDialog = GameObject.Find("AllClearDialog");
        checkMark = GameObject.Find("changeLangBtns/CheckMark");
        helpTitleLabel = GameObject.Find("HPTitleLabel");               // ヘルプタイトル
        allResetLabel = resetAllButton.transform.FindChild("Label").gameObject;       // 全て初期化ボタンラベル
        englishLabel = GameObject.Find("changeLangBtns/TagBtn0/Label"); // 英語ラベル
        japaneseLabel = GameObject.Find("changeLangBtns/TagBtn1/Label");// 日本語ラベル
        languageLabel = GameObject.Find("changeLangBtns/TagBtnTitle/Label");// 表示言語ラベル
        _bgmCheckMark = GameObject.Find("changeBGMBtns/CheckMark");// BGMチェックマーク
        _bgmOnLabel = GameObject.Find("changeBGMBtns/TagBtn0/Label");   // BGM ONラベル
        _bgmOffLabel = GameObject.Find("changeBGMBtns/TagBtn1/Label");  // BGM OFFラベル
        _bgmTitleLabel = GameObject.Find("changeBGMBtns/TagBtnTitle/Label");// BGMタイトル
        // 各ボタンのラベル
        for (int i = 0; i < 7; i++)
        {
            // Each menu button must have a child named Label; labelObject[i] follows the same
            // kinds index as buttonObject[i].
            labelObject[i] = buttonObject[i].transform.FindChild("Label").gameObject;
        }
        // お問い合わせダイアログ
        inquiryMailLabel = dialogTexts[(int)kinds.inquiry].transform.FindChild("MailLabel").gameObject;
        HowToUrlLabel = GameObject.Find("HowToLinkUrlLabel");
    }

    private void initStatus()
    {
        // 各コンテンツダイアログを非表示設定
        for (int i = 0; i < 6; i++)
        {
            // Hides all six dialog texts, leaving debugIntData at 5 after the loop.
            dialogTexts[i].SetActive(false);
            debugIntData = i;
        }
        // The contents dialog starts at zero scale on x and y, matching the from value of the
        // opening tween.
        contentsDialog.transform.localScale = new Vector3(0, 0, 1);

        // 「初期化する」「設定を変更する」ボタンを画面半分にずらす
        var halfScreenWidth = (Screen.width / (Screen.height / 480.0f));
        // Treats the screen as 960 units tall, so halfScreenWidth is half its width in those
        // units; at 1920x1080 that gives 1080 / 480 = 2.25 and 1920 / 2.25 ≈ 853.3.
        var pos = backButton.transform.localPosition;
        // Places the back button 60 units in from the left edge; at 1920x1080 that is x ≈ -793.3.
        pos.x = 60 - halfScreenWidth;
        backButton.transform.localPosition = pos;

        pos = resetAllButton.transform.localPosition;
        // Places the reset button 200 units in from the right edge; at 1920x1080 that is x ≈
        // 653.3.
        pos.x = halfScreenWidth - 200;
        resetAllButton.transform.localPosition = pos;
        // コンテンツのサイズ調整
        var size = new Vector3(halfScreenWidth*2.0f, 960, 1);
        contentsDialog.GetComponent<BoxCollider>().size = size;
        attentionDialog.GetComponent<BoxCollider>().size = size;
        resetAllDialog.GetComponent<BoxCollider>().size = size;

        // 「設定を変更する」の確認ダイアログ
        resetAllDialog.SetActive(false);

        // 言語チェックの位置
        if (Localization.instance.currentLanguage == "English")
        {
            // Marks are moved only for English and BGM on; otherwise they stay at the position set
            // in the scene.
            checkMark.transform.localPosition = new Vector3(-300.0f, 0.0f, 0.0f);
        }
        // Reads the saved BGM flag so the mark matches it on entry.
        if (SharedSettings.common.enableBGM)
        {
            _bgmCheckMark.transform.localPosition = new Vector3(-300.0f, 0.0f, 0.0f);
        }

        // お問い合わせーメールアドレス
        inquiryMailLabel.GetComponent<UILabel>().text = Localization.instance.Get("HP_MailInquiry_Android");
    }

    private void SetBackToHomeDelegate()
    {
        // A missing backToTitle component is tolerated; the back button then gets no callback.
        var bth = backButton.GetComponent<backToTitle>();
        if (bth)
        {
            // The callback ignores its argument and only records a language analytics event when
            // back is pressed.
            bth.delegateOnClickBackButton = (bk) => {GoogleAnalytics.sharedInstance.RegisterEventLanguage();};
        }
    }
}
