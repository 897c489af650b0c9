/*
 * Runs the title screen. Awake loads the common settings and the three user records. Start finds
 * the scene objects by path, wires callbacks on the game buttons, area view, user dialog and fade,
 * and then replays the game and area chosen before the last scene change, which are kept in static
 * fields. A game button plays a voice and fades out, and FinishedFadeScreen then swaps the title
 * root for the area view. Choosing an area and part stores them in a static context class and
 * loads that game's scene. On first run a language dialog is loaded additively and wired in Update
 * once loading ends.
 */
using Title;
using UnityEngine;


public class TitleController : MonoBehaviour
{
    /// <summary>
    /// The values from SG to MQ are the selectable games. revertPreviousMode treats None the same
    /// as SG.
    /// </summary>
    public enum GameType : int
    {
        None = -1,
        SG = 0,
        FF,
        FQ,
        MP,
        MQ,
        MAX,
    }

    /// <summary>
    /// Each value indexes both _objectNameTbl and _objectList, so this order must match the table
    /// row for row. TrankW, TrankB and TrankP must stay adjacent, because SetDisplayUserInfo
    /// reaches them by offset from TrankW.
    /// </summary>
    private enum ObjectType : int
    {
        UIRoot = 0,
        TitleRoot,
        CharaChangeDialog,
        SelectInitialDialog,
        SelectAreaPart,
        PresentUserNameLable,
        LogoEn,
        LogoJp,
        TrankW,
        TrankB,
        TrankP,
        ClickSound,
        DialogRoot,
        ParentalGateDialogRoot,
        NewFeatureDialog,
        MAX,
    }

    /// <summary>
    /// Paths are passed to GameObject.Find in updateObjectList. The NewFeatureDialog slot is
    /// assigned in setUp when that dialog is instantiated.
    /// </summary>
    private static readonly string[] _objectNameTbl = new string[(int)ObjectType.MAX]
    {
        "UIRoot",                                           //!< ObjectType.UIRoot
        "TitleAssets",                                      //!< ObjectType.TitleRoot
        "CharaChangeDialog",                                //!< ObjectType.CharaChangeDialog
        "SelectLangDialog",                                 //!< ObjectType.SelectInitialDialog,
        "SelectViewAssets",                                 //!< ObjectType.SelectAreaPart,
        "PresentUserTag/PresentUserNameLable",              //!< ObjectType.PresentUserNameLable
        "Logos/LogoEN",                                     //!< ObjectType.LogoEn
        "Logos/LogoJP",                                     //!< ObjectType.LogoJp
        "Tranks/TrankW",                                    //!< ObjectType.TrankW
        "Tranks/TrankB",                                    //!< ObjectType.TrankB
        "Tranks/TrankP",                                    //!< ObjectType.TrankP
        "ClickSound",                                       //!< ObjectType.ClickSound
        "UIRoot",                                           //!< ObjectType.DialogRoot
        "UI Root (2D)/Anchor/Panel/ParentalGate",           //!< ObjectType.ParentalGateDialogRoot
        string.Empty,                                       //!< ObjectType.NewFeatureDialog:being created dynamically.
    };

    /// <summary>
    /// Voice clip names for the area buttons, indexed by the button ID's integer value. The five
    /// names must therefore follow the order of AreaPart01 to AreaPart05.
    /// </summary>
    private static readonly string[] _areaAudioFile = new string[]
    {
        "Asia",     
        "Europe",    
        "Africa",   
        "America",          
        "Oceania",       
    };

    /// <summary>
    /// Filled in Awake with exactly three users. SetDisplayUserInfo picks one by
    /// commonSettings.loginUserID and mirrors it into currUserSetting.
    /// </summary>
    public static UserSettings[] userSettings;

    public CommonSettings commonSettings { get; set; }
    public static UserSettings currUserSetting { get; set; }

    private Camera _mainCamera;
    private UILabel _lbCurrentName;
    private SystemLanguage _language;
    private bool _doneTutorial;
    private FadeScreen _fadeScreen;
    private FadeAudioSource _fadeAudio;
    private TTControl _ttControl;
    /// <summary>
    /// This flag and _isTransitionBackToTop record which view swap is pending while the screen
    /// fades out. FinishedFadeScreen performs the swap and clears the flag.
    /// </summary>
    private bool _isTransitionToSelectArea;
    private bool _isTransitionBackToTop;
    /// <summary>
    /// Set once a scene load, the parental gate or the user dialog is under way. The SG, parental,
    /// user, suitcase and area handlers return early while it is set.
    /// </summary>
    private bool _decidedNextScene;
    private GameObject[] _objectList = new GameObject[(int)ObjectType.MAX];
    /// <summary>
    /// Set only while revertPreviousMode runs. It makes the handlers skip fades and voices, so the
    /// previous view is rebuilt at once.
    /// </summary>
    private bool _isReverting;
    /// <summary>
    /// True from the additive load of the language dialog until Update sees loading finish and
    /// wires the dialog; the game buttons ignore clicks meanwhile.
    /// </summary>
    private bool _isLoadingSelectLangDialog;
    private SceneChange _sceneChange;

    public static bool _first = true;

    //! 前回移行前の情報 なるのは，⇔ボタンでSGから別のモードへ移行した場合
    private static GameType _selectedGame = GameType.None;
    /// <summary>
    /// Both values are static, so they outlive the scene change and let revertPreviousMode rebuild
    /// the same view when the title scene loads again. Both are cleared by Back in Area mode and by
    /// Home; LoadMP clears only the area.
    /// </summary>
    private static CountryArea _selectedArea = CountryArea.None;

    private void Awake()
    {
        // The conversion runs before SharedSettings.common is cached below and before the user
        // records are read.
        if (SharedSettings.common.needConvertLegacyDB) new LegacyDBConverter().Convert();
        commonSettings = SharedSettings.common;

        // ユーザは3件固定
        userSettings = new UserSettings[3];
        for (int userID = 0; userID < userSettings.Length; userID++)
        {
            userSettings[userID] = SharedSettings.UserWithId(userID);
        }

        DebugUtil.Log(commonSettings.ToString());
        for (int idx = 0; idx < userSettings.Length; idx++)
        {
            DebugUtil.Log(userSettings[idx].ToString());
        }
    }

    private void Start()
    {
        // The object table must be filled before setUp and revertPreviousMode, which read it by
        // index. revertPreviousMode also needs the fade and TTControl hooks that setUp installs.
        updateObjectList();

        setUp();
        revertPreviousMode();
    }

    private void updateObjectList()
    {
        for (int i = 0; i < (int)ObjectType.MAX; ++i)
        {
            _objectList[i] = GameObject.Find(_objectNameTbl[i]);
        }
    }

    private void setUp()
    {
        // This must follow updateObjectList, since it reads the name label and the trunk objects
        // from the table.
        SetDisplayUserInfo();

        //  言語の確認
        ChangeLanguage(commonSettings.language);
        // _language starts as the saved language. The first-run dialog changes it only tentatively
        // until the choice is confirmed.
        _language = commonSettings.language;

        _mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
        _mainCamera.transparencySortMode = TransparencySortMode.Orthographic;

        _sceneChange = SceneChange.GetGlobalThisComponent();

        _fadeAudio = FadeAudioSource.GetThisComponent(gameObject);

        // ロゴ
        bool isJapaness = commonSettings.language == SystemLanguage.Japanese;
        // Both logo slots are null-checked, because GameObject.Find leaves a slot null when the
        // object is missing or inactive.
        if (_objectList[(int)ObjectType.LogoEn])
        {
            _objectList[(int)ObjectType.LogoEn].SetActive(!isJapaness);
        }
        if (_objectList[(int)ObjectType.LogoJp])
        {
            _objectList[(int)ObjectType.LogoJp].SetActive(isJapaness);
        }

        _doneTutorial = commonSettings.doneTutorial;

        // 初回起動
        if (!_doneTutorial)
        {
            // The dialog scene is loaded on top of this one, and its objects cannot be found until
            // loading ends, so Update finishes the wiring.
            Application.LoadLevelAdditive("Title#SelectLangDialog");
            _isLoadingSelectLangDialog = true;
        }

        // 新機能紹介フラグ
        if (commonSettings.versionOfDisplayedNewFeaturesDialog != AppInfo.version)
        {
            // The dialog is shown whenever the stored version differs from AppInfo.version. It
            // keeps appearing until CloseNewFeatureDialogButtonOnClick records the current
            // version. Only the child for the current language stays active.
            var prefab = ResourcesEx.Load("TT/NewFeatureDialog");
            var instance = Instantiate(prefab) as GameObject;
            instance.transform.parent = _objectList[(int)ObjectType.DialogRoot].transform;
            instance.transform.localScale = new Vector3(180, 180, 180);
            var button = instance.transform.Find("CloseBtn0").GetComponent<UIButtonMessage>();

            string languageSuffix = isJapaness ? "JP" : "EN";
            string excludeSuffix = isJapaness ? "EN" : "JP";
            instance.transform.Find("NewFeature" + languageSuffix).gameObject.SetActive(true);
            instance.transform.Find("NewFeature" + excludeSuffix).gameObject.SetActive(false);
            button.target = this.gameObject;
            _objectList[(int)ObjectType.NewFeatureDialog] = instance;
        }

        // The area view starts hidden. _ShowSelectAreaView and the area overload of
        // DidSelectAtIndex drive it later through TitleSelectAreaView.
        _objectList[(int)ObjectType.SelectAreaPart].SetActive(false);

        var areaPart = _objectList[(int)ObjectType.SelectAreaPart].GetComponent<TitleSelectAreaView>();
        areaPart.delegateDidSelectedAtIndex = DidSelectAtIndex;

        if (_objectList[(int)ObjectType.CharaChangeDialog] != null)
        {
            _objectList[(int)ObjectType.CharaChangeDialog].SetActive(false);
            var changeUserView = _objectList[(int)ObjectType.CharaChangeDialog].GetComponent<TitleChangeUserView>();
            changeUserView.delegateDidSelectedUserAtIndex = DidSelectedUserAtIndex;
        }

        _fadeScreen = FadeScreen.GetThisComponent(this.gameObject);
        // Every fade-driven swap between the title root and the area view happens in this
        // callback, after a fade-out completes.
        _fadeScreen.delegateFinishedFadeScreen = FinishedFadeScreen;

        _ttControl = GameObject.Find("TTControl").GetComponent<TTControl>();
        // SG uses two hooks. The click only plays its voice; the end of the button animation
        // records the choice and loads the scene.
        _ttControl.delegateOnClickSGButton = ClickSG;
        _ttControl.delegateDidAnimationSGButton = ShowSG;
        _ttControl.delegateOnClickMQButton = ClickMQ;
        _ttControl.delegateOnClickMPButton = ClickMP;
        _ttControl.delegateOnClickFQButton = ClickFQ;
        _ttControl.delegateOnClickFFButton = ClickFF;
    }

    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the back key arrives as KeyCode.Escape, so pressing it on the title
            // screen quits the application.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        if (_isLoadingSelectLangDialog)
        {
            // Polled every frame until the additive load finishes. Only then is the dialog object
            // in the scene for Find to return.
            if (!Application.isLoadingLevel)
            {
                _objectList[(int)ObjectType.SelectInitialDialog] = GameObject.Find(_objectNameTbl[(int)ObjectType.SelectInitialDialog]);
                if (_objectList[(int)ObjectType.SelectInitialDialog] != null)
                {
                    var selectInitial = _objectList[(int)ObjectType.SelectInitialDialog].GetComponent<TitleInitialSettingView>();
                    selectInitial.delegateDidSelectedAtIndex = DidSelectAtIndex;
                    selectInitial.SetMode(TitleInitialSettingView.SelectMode.Language);
                }

                _isLoadingSelectLangDialog = false;
            }
        }
    }

    // フェード完了時に呼ばれる
    private void FinishedFadeScreen(FadeScreen screenFade)
    {
        // The fade runs in two phases. When a fade-out ends, the pending view swap happens under
        // the faded screen and a 0.5 second fade-in starts. When that fade-in ends, the fade is
        // stopped.
        if (screenFade.fadeType == FadeScreen.FadeType.Out)
        {
            if (_isTransitionToSelectArea)
            {
                _ShowSelectAreaView();
                _isTransitionToSelectArea = false;
            }
            else if (_isTransitionBackToTop)
            {
                ShowTitleRoot();
                _isTransitionBackToTop = false;
            }

            _fadeScreen.StartFade(FadeScreen.FadeType.In, 0.5f);
        }
        else
        {
            screenFade.StopFade();
        }
    }

    private void revertPreviousMode()
    {
        // While this flag is set, the handlers skip fades and voices and swap views directly, so
        // the screen comes back as it was left. A stored MAX matches no case.
        _isReverting = true;
        switch (_selectedGame)
        {
            case GameType.FF:
                ClickFF();
                break;
            case GameType.FQ:
                ClickFQ();
                break;
            case GameType.MP:
                ClickMP();
                break;
            case GameType.MQ:
                ClickMQ();
                break;

            case GameType.None:
            case GameType.SG:
                ReviewDialog.Open();
                break;
        }

        // The area step is replayed only for areas that led to a part list. Oceania is excluded
        // because selecting it goes straight to the Part branch and would load a game scene again.
        // After MP the area is already None, because LoadMP clears it.
        if (_selectedArea != CountryArea.None && _selectedArea != CountryArea.Oceania)
        {
            var areaPart = _objectList[(int)ObjectType.SelectAreaPart].GetComponent<TitleSelectAreaView>();
            areaPart.immediatelyMode = true;
            DidSelectAtIndex(TitleSelectAreaView.SelectMode.Area, (TitleSelectAreaView.ButtonID)_selectedArea);
        }
        _isReverting = false;
    }

    private void PlayClickSound()
    {
        _objectList[(int)ObjectType.ClickSound].audio.Play();
    }
    private void PlaySoundMenu(string file)
    {
        // Clips are loaded per language. For example, PlaySoundMenu("FF") loads
        // Sound/Menu/<languageCode>/FF through ResourcesEx and plays it through NGUITools at
        // volume 1 and pitch 1.
        AudioClip audioClip = ResourcesEx.Load("Sound/Menu/" + SharedSettings.common.languageCode + "/" + file) as AudioClip;
        NGUITools.PlaySound(audioClip, 1f, 1f);
    }

    /// <summary>
    /// 「わ」ボタン
    /// </summary>
    private void ClickSG()
    {
        if (_decidedNextScene) { return; }
        if (_isLoadingSelectLangDialog) { return; }

        // Only the voice plays here; the choice is made in ShowSG once the button animation ends.
        PlaySoundMenu("SG");
    }
    private void ShowSG()
    {
        if (_decidedNextScene) { return; }
        if (_isLoadingSelectLangDialog) { return; }

        // SG has no area view, so the choice is recorded and the SpinningGlobe scene is loaded at
        // once.
        _selectedGame = GameType.SG;

        _decidedNextScene = true;
        LoadSG();
    }

    /// <summary>
    /// 「ぽ」ボタン
    /// </summary>
    private void ClickFF()
    {
        // The fade check is skipped during a revert, so the replay still works while a fade is
        // running; the dialog-loading check always applies. ClickFQ, ClickMP and ClickMQ follow
        // the same steps with their own game type and voice.
        if (_isReverting != true)
        {
            if (_fadeScreen.isActing) { return; }
        }
        if (_isLoadingSelectLangDialog) { return; }

        if (_isReverting != true)
        {
            PlaySoundMenu("FF");
        }

        _selectedGame = GameType.FF;
        ShowSelectAreaView();
    }

    /// <summary>
    /// 「き」ボタン
    /// </summary>
    private void ClickFQ()
    {
        if (_isReverting != true)
        {
            if (_fadeScreen.isActing) { return; }
        }
        if (_isLoadingSelectLangDialog) { return; }

        if (_isReverting != true)
        {
            PlaySoundMenu("FQ");
        }

        _selectedGame = GameType.FQ;
        ShowSelectAreaView();
    }

    /// <summary>
    /// 「ふ」ボタン
    /// </summary>
    private void ClickMP()
    {
        if (_isReverting != true)
        {
            if (_fadeScreen.isActing) { return; }
        }
        if (_isLoadingSelectLangDialog) { return; }

        if (_isReverting != true)
        {
            PlaySoundMenu("MP");
        }

        _selectedGame = GameType.MP;
        ShowSelectAreaView();
    }

    /// <summary>
    /// 「す」ボタン
    /// </summary>
    private void ClickMQ()
    {
        if (_isReverting != true)
        {
            if (_fadeScreen.isActing) { return; }
        }
        if (_isLoadingSelectLangDialog) { return; }

        if (_isReverting != true)
        {
            PlaySoundMenu("MQ");
        }

        _selectedGame = GameType.MQ;
        ShowSelectAreaView();
    }

    // 地域選択画面への遷移開始
    private void ShowSelectAreaView()
    {
        // The flag stops a second press from starting another fade while one is pending. Normally
        // the swap waits for FinishedFadeScreen; during a revert it happens at once. The click
        // sound plays in both cases.
        if (_isTransitionToSelectArea == false)
        {
            if (_isReverting != true)
            {
                _fadeScreen.StartFade(FadeScreen.FadeType.Out, 0.5f);
                _isTransitionToSelectArea = true;
            }
            else
            {
                _ShowSelectAreaView();
            }
            PlayClickSound();
        }
    }

    // 地域選択画面へ
    private void _ShowSelectAreaView()
    {
        // Hiding the title root and putting the area view in area mode is the whole swap;
        // ShowTitleRoot undoes it.
        _objectList[(int)ObjectType.TitleRoot].SetActive(false);

        var areaPart = _objectList[(int)ObjectType.SelectAreaPart].GetComponent<TitleSelectAreaView>();
        areaPart.SetModeSelectArea(_selectedGame, commonSettings.language);
    }

    // トップ画面に戻る.
    private void ShowTitleRoot()
    {
        _objectList[(int)ObjectType.TitleRoot].SetActive(true);
        var areaPart = _objectList[(int)ObjectType.SelectAreaPart].GetComponent<TitleSelectAreaView>();
        // Returning to the top also resets the game buttons and opens the review dialog, as
        // revertPreviousMode does for SG or no choice.
        areaPart.SetDisable();
        _ttControl.Reset();

        ReviewDialog.Open();
    }

    /// <summary>
    /// 親ボタン
    /// </summary>
    private void ClickForParent()
    {
        if (_decidedNextScene) { return; }
        if (_isLoadingSelectLangDialog) { return; }
        if (_isTransitionToSelectArea) { return; }

        DebugUtil.Log("ForParent");

        PlayClickSound();
        // The gate is added under the ParentalGateDialogRoot object, and the lock set below blocks
        // other menu input until it closes.
        GameObject instance = PGParentalGate.AddInstance(_objectList[(int)ObjectType.ParentalGateDialogRoot].transform);
        var dialog = instance.GetComponent<PGParentalGate>();
        dialog.delegateViewWillDisappear = ParentalGateWillViewDisappear;

        _decidedNextScene = true;
    }

    private void ParentalGateWillViewDisappear(PGParentalGate pgParentalGate)
    {
        if (pgParentalGate.status == PGParentalGate.Status.Success)
        {
            DebugUtil.Log("Unlock Parental Gate");

            // Only a Success status opens HelpPages; any other status just releases the lock.
            StartLoadLevel("HelpPages", true);
        }
        else
        {
            _decidedNextScene = false;
        }
    }

    /// <summary>
    /// キャラチェンジボタン
    /// </summary>
    private void ClickChangeUser()
    {
        if (_decidedNextScene || _fadeScreen.isActing) { return; }
        if (_isLoadingSelectLangDialog) { return; }

        DebugUtil.Log("ChangeUser");

        PlayClickSound();

        var changeUser = _objectList[(int)ObjectType.CharaChangeDialog].GetComponent<TitleChangeUserView>();
        // The dialog opens on the current login user. The lock set below is released in
        // DidSelectedUserAtIndex.
        changeUser.Show(commonSettings.loginUserID);

        _decidedNextScene = true;
    }

    /// <summary>
    /// スーツケースボタン
    /// </summary>
    private void ClickSuiteCase()
    {
        if (_decidedNextScene || _fadeScreen.isActing) { return; }
        if (_isLoadingSelectLangDialog) { return; }

        PlayClickSound();

        SCContext.launch = SCContext.startingMode.suitecaseView;

        StartLoadLevel("SuiteCase", true);

        _decidedNextScene = true;
    }

    //! 初期設定・言語選択結果の受け取り
    private void DidSelectAtIndex(TitleInitialSettingView.SelectMode mode, int index)
    {
        PlayClickSound();

        var initialDialog = _objectList[(int)ObjectType.SelectInitialDialog];
        var selectInitial = initialDialog.GetComponent<TitleInitialSettingView>();

        // Steps through the first-run dialog. Language picks English for button 0 and Japanese
        // otherwise and previews it. ConfirmLanguage saves the choice on button 0 or rolls back.
        // SelectPassportCreation can load Passport, and in either case closes the dialog.
        switch (mode)
        {
            case TitleInitialSettingView.SelectMode.Language:
                // The pick only changes Localization and _language; commonSettings.language is not
                // touched until the confirm step.
                if (index == 0)
                {
                    _language = SystemLanguage.English;
                }
                else
                {
                    _language = SystemLanguage.Japanese;
                }
                ChangeLanguage(_language);
                selectInitial.SetMode(TitleInitialSettingView.SelectMode.ConfirmLanguage);
                break;
            case TitleInitialSettingView.SelectMode.ConfirmLanguage:
                if (index == 0)
                {
                    selectInitial.SetMode(TitleInitialSettingView.SelectMode.SelectPassportCreation);
                    // The confirmed language is saved first. The logos, country info, analytics
                    // event and new-feature dialog are then switched to match it.
                    commonSettings.language = _language;
                    commonSettings.Synchronize();
                    CountriesInfo.SharedInstance.SetLanguageFromSettings();
                    bool isJapanese = _language == SystemLanguage.Japanese;
                    if (_objectList[(int)ObjectType.LogoEn])
                    {
                        _objectList[(int)ObjectType.LogoEn].SetActive(!isJapanese);
                    }
                    if (_objectList[(int)ObjectType.LogoJp])
                    {
                        _objectList[(int)ObjectType.LogoJp].SetActive(isJapanese);
                    }

                    GoogleAnalytics.sharedInstance.RegisterEventLanguage();

                    if (_objectList[(int)ObjectType.NewFeatureDialog] != null)
                    {
                        string languageSuffix = isJapanese ? "JP" : "EN";
                        string excludeSuffix = isJapanese ? "EN" : "JP";
                        var instance = _objectList[(int)ObjectType.NewFeatureDialog];
                        instance.transform.Find("NewFeature" + languageSuffix).gameObject.SetActive(true);
                        instance.transform.Find("NewFeature" + excludeSuffix).gameObject.SetActive(false);
                    }
                }
                else
                {
                    {
                        // Rejecting restores the localization from the saved language, undoing the
                        // preview made in the Language step.
                        ChangeLanguage(commonSettings.language);
                        selectInitial.SetMode(TitleInitialSettingView.SelectMode.Language);
                    }
                }
                break;
            case TitleInitialSettingView.SelectMode.SelectPassportCreation:
                if (index == 0)
                {
                    // Passport is loaded without pushing history, unlike the other scene loads in
                    // this class.
                    StartLoadLevel("Passport", false);
                }
                // Either answer ends the first-run flow. The flag is saved, so setUp does not load
                // the dialog again on the next start.
                _doneTutorial = true;
                commonSettings.doneTutorial = _doneTutorial;
                commonSettings.Synchronize();

                {
                    var tween = initialDialog.GetComponent<TweenScale>();
                    tween.method = UITweener.Method.EaseOut;
                    // Playing the scale tween backwards closes the dialog.
                    // EndTweenAnimationWithInitDialog hides it only once _doneTutorial is true,
                    // which it now is.
                    tween.Play(false);
                }
                break;
        }
    }

    //! 地域・ゲーム内容の選択結果の受け取り
    void DidSelectAtIndex(TitleSelectAreaView.SelectMode mode, TitleSelectAreaView.ButtonID buttonID)
    {
        // Handles both the area view and the replay from revertPreviousMode. Back in Area mode, or
        // Home, returns to the top. Back in Part mode returns to the area list. An area button
        // picks the area in Area mode or the part in Part mode.
        if (_decidedNextScene) { return; }

        PlayClickSound();

        var selectAreaView = _objectList[(int)ObjectType.SelectAreaPart];
        var selectAreaPart = selectAreaView.GetComponent<TitleSelectAreaView>();

        // 【←】ボタン.
        if ((buttonID == TitleSelectAreaView.ButtonID.Back && mode == TitleSelectAreaView.SelectMode.Area) ||
            buttonID == TitleSelectAreaView.ButtonID.Home)
        {
            if (_isReverting != true)
            {
                _fadeScreen.StartFade(FadeScreen.FadeType.Out, 0.5f);
                _isTransitionBackToTop = true;
            }
            else
            {
                ShowTitleRoot();
            }
            // Clearing the static choice means the next title load opens plainly, without a
            // replay.
            _selectedGame = GameType.None;
            _selectedArea = CountryArea.None;
        }
        // 【地域選択へ戻る】ボタン.
        else if (buttonID == TitleSelectAreaView.ButtonID.Back)
        {
            _objectList[(int)ObjectType.TitleRoot].SetActive(false);
            selectAreaPart.SetModeSelectArea(_selectedGame, commonSettings.language);
            // Only the area is cleared, so the game choice survives and the same game's area list
            // is shown again.
            _selectedArea = CountryArea.None;
        }

        // MPの時の地域切り替えボタンはここでそのまま地域が変わる。
        else if (buttonID >= TitleSelectAreaView.ButtonID.AreaPart01 && buttonID <= TitleSelectAreaView.ButtonID.AreaPart05)
        {
            switch (mode)
            {
                case TitleSelectAreaView.SelectMode.Area:
                    {
                        if (_isReverting != true)
                        {
                            PlaySoundMenu(_areaAudioFile[(int)buttonID]);
                        }
                        // The button ID is cast straight to CountryArea, so the AreaPart IDs and
                        // the area values must line up.
                        _selectedArea = (CountryArea)buttonID;
                        if (_selectedGame != GameType.MP)
                        {
                            // For Oceania the part list is skipped. The method calls itself in
                            // Part mode as if AreaPart01 had been pressed, so a game scene loads
                            // at once.
                            if (_selectedArea != CountryArea.Oceania)
                            {
                                selectAreaPart.SetModeSelectPart(_selectedGame, _selectedArea, commonSettings.language);
                            }
                            else
                            {
                                // オセアニアは地域選択を挟まずに、ぱ１を強制表示
                                DidSelectAtIndex(TitleSelectAreaView.SelectMode.Part, TitleSelectAreaView.ButtonID.AreaPart01);
                            }
                        }
                        else
                        {
                            // マップパズルはパートがない
                            LoadMP(_selectedArea);
                        }
                    }
                    break;
                case TitleSelectAreaView.SelectMode.Part:
                    {
                        // The part number is the button's integer value plus one. It builds both
                        // the voice name ("p" plus the number) and the part passed to the loader.
                        // No part voice plays for Oceania, where the part was chosen
                        // automatically.
                        var part = (int)buttonID + 1;
                        if (_isReverting != true && _selectedArea != CountryArea.Oceania)
                        {
                            PlaySoundMenu("p" + part);
                        }

                        // Only FF, FQ and MQ take a part; any other stored game does nothing here.
                        switch (_selectedGame)
                        {
                            case GameType.FF:
                                LoadFF(_selectedArea, part);
                                break;
                            case GameType.FQ:
                                LoadFQ(_selectedArea, part);
                                break;
                            case GameType.MQ:
                                LoadMQ(_selectedArea, part);
                                break;
                        }
                    }
                    break;
            }
        }
    }

    private void DidSelectedUserAtIndex(int index)
    {
        PlayClickSound();
        // Indices 0 to 2 select a user, and the choice is saved only if it differs from the
        // current user; any other index changes nothing. In every case the lock from
        // ClickChangeUser is released.
        if (index >= 0 && index < 3)
        {
            if (commonSettings.loginUserID != index)
            {
                commonSettings.loginUserID = index;
                commonSettings.Synchronize();
            }
            SetDisplayUserInfo();
        }
        _decidedNextScene = false;
    }

    // multi language support
    private void ChangeLanguage(SystemLanguage language)
    {
        // Localization is keyed by the enum name; for example, SystemLanguage.Japanese becomes
        // "Japanese".
        Localization.instance.currentLanguage = language.ToString();
    }

    // set current user info
    private void SetDisplayUserInfo()
    {
        if (_lbCurrentName == null)
        {
            _lbCurrentName = _objectList[(int)ObjectType.PresentUserNameLable].GetComponent<UILabel>();
        }
        int userID = commonSettings.loginUserID;
        // A login ID outside the user array leaves the label and the trunks as they were.
        if (userID >= 0 && userID < userSettings.Length)
        {
            currUserSetting = userSettings[userID];
            _lbCurrentName.text = currUserSetting.userId.NameWithHonorific();
            int showTrankId = (int)currUserSetting.userId.caseColor;
            // Exactly one trunk object is shown. For example, a caseColor of 1 activates slot
            // TrankW + 1, the TrankB entry. The loop relies on CaseColor.Max not exceeding the
            // three adjacent Trank slots.
            for (int i = 0; i < (int)UserSettings.UserId.CaseColor.Max; i++)
            {
                _objectList[i + (int)ObjectType.TrankW].SetActive(i == showTrankId);
            }
        }
    }

    private void EndTweenAnimationWithInitDialog()
    {
        // The check keeps the dialog in place if its tween ends before the first-run flow is
        // finished.
        if (_doneTutorial)
        {
            _objectList[(int)ObjectType.SelectInitialDialog].SetActive(false);
        }
    }

    private void EndTweenAnimationWithNewFeatureDialog()
    {
        // Same rule as for the first-run dialog: the new-feature dialog is deactivated at the end
        // of its tween only once _doneTutorial is set.
        if (_doneTutorial)
        {
            _objectList[(int)ObjectType.NewFeatureDialog].SetActive(false);
        }
    }

    private void CloseNewFeatureDialogButtonOnClick()
    {
        GameObject newFeatureDialog = _objectList[(int)ObjectType.NewFeatureDialog];
        // The slot is empty when setUp created no dialog for this version.
        if (newFeatureDialog == null)
        {
            return;
        }

        // フラグON.
        commonSettings.versionOfDisplayedNewFeaturesDialog = AppInfo.version;
        // The version is saved before the dialog is hidden, so setUp will not create the dialog
        // again until AppInfo.version changes.
        commonSettings.Synchronize();
        _objectList[(int)ObjectType.NewFeatureDialog].SetActive(false);
    }

    // スピニンググローブ
    private void LoadSG()
    {
        StartLoadLevel("SpinningGlobe", true);
    }

    // フラッグフラッシュ
    private void LoadFF(CountryArea area, int part)
    {
        DebugUtil.Log(string.Format("Selected FF - {0} - {1}", area.ToString(), part));

        // The choice reaches the next scene through static fields set before the load starts.
        // LoadFQ and LoadMQ use FQContext and MQContext the same way, and LoadMP uses MPContext
        // with the area only.
        FFContext.area = area;
        FFContext.part = part;
        StartLoadLevel("FlagFlash", true);
    }

    // 旗クイズ
    private void LoadFQ(CountryArea area, int part)
    {
        DebugUtil.Log(string.Format("Selected FQ - {0} - {1}", area.ToString(), part));

        FQContext.area = area;
        FQContext.part = part;
        StartLoadLevel("FlagQuiz", true);
    }

    // マップパズル
    private void LoadMP(CountryArea area)
    {
        DebugUtil.Log(string.Format("Selected MP - {0}", area.ToString()));

        MPContext.area = area;
        StartLoadLevel("MapPuzzle", true);

        _selectedArea = CountryArea.None;   //!< 地域は明示的に一旦クリア マップパズルは地域タップがないので
    }

    // もぐらたたき(Map Quiz)
    private void LoadMQ(CountryArea area, int part)
    {
        DebugUtil.Log(string.Format("Selected MQ - {0} - {1}", area.ToString(), part));

        MQContext.area = area;
        MQContext.part = part;
        StartLoadLevel("MapQuiz", true);
    }

    private void StartLoadLevel(string sceneName, bool scenePush = true)
    {
        // Sets the lock itself, so every scene load blocks further menu input. With scenePush the
        // change is recorded in scene history; otherwise it is a plain load. Either way this
        // object's AudioSource fades out over 0.5 seconds.
        _decidedNextScene = true;

        if (scenePush)
        {
            _sceneChange.StartLoadLevelWithPushHistory(sceneName);
        }
        else
        {
            _sceneChange.StartLoadLevel(sceneName);
        }
        _fadeAudio.StartFade(GetComponent<AudioSource>(), FadeAudioSource.FadeType.Out, 0.5f);
    }
}
