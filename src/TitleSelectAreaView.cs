/*
 * Drives a two-panel title selection view, a region panel and a part panel that move between x = 0
 * and ±1500 and report taps through delegateDidSelectedAtIndex. Awake caches the objects named in
 * _objectNameTbl into _objectList, and later code reads them by ObjectType index.
 * SetModeSelectArea and SetModeSelectPart swap panels, set _mode and _gameType, pick the logo and
 * show progress from SharedSettings.currentUser. The _mode left by the previous switch decides
 * whether panels animate or jump. _decidedNextScene blocks repeated Back and Home taps.
 */
using UnityEngine;

public class TitleSelectAreaView : MonoBehaviour {
    
    /// <summary>
    /// The previous value decides whether the next panel switch animates; None forces a jump.
    /// </summary>
    public enum SelectMode {
        None,
        Area,
        Part,
    }
    
    /// <summary>
    /// The first five values are shared by both screens, naming a region in Area mode and a part in
    /// Part mode; Max counts the values.
    /// </summary>
    public enum ButtonID {
        AreaPart01 = 0,
        AreaPart02 = 1,
        AreaPart03 = 2,
        AreaPart04 = 3,
        AreaPart05 = 4,
        
        Back,
        Home,
        
        Max,
    }
    
    /// <summary>
    /// Listeners get the mode current at tap time, which is the only way to tell region 1 from part
    /// 1.
    /// </summary>
    public delegate void DidSelectAtIndex(SelectMode mode, ButtonID index);
    
    // 取得しておくオブジェクトの名前
    private static readonly string[] _objectNameTbl = {
        "Anchor-BackBtn/BackBtn", // back--
        
        "ContentsTitle/TitleFFEN", // Title FF EN
        "ContentsTitle/TitleFFJP", // Title FF JP
        "ContentsTitle/TitleFQEN", // Title FQ EN
        "ContentsTitle/TitleFQJP", // Title FQ JP
        "ContentsTitle/TitleMPEN", // Title MP EN
        "ContentsTitle/TitleMPJP", // Title MP JP
        "ContentsTitle/TitleMQEN", // Title MQ EN
        "ContentsTitle/TitleMQJP", // Title MQ JP
        
        "SelectViewAssets/RegionSelect", // Region Select --
        "SelectViewAssets/PartSelect", // Part Select --
        
        "RegionSelect/regionBtn01Set", // region 1 btn
        "RegionSelect/regionBtn02Set", // region 2 btn
        "RegionSelect/regionBtn03Set", // region 3 btn
        "RegionSelect/regionBtn04Set", // region 4 btn
        "RegionSelect/regionBtn05Set", // region 5 btn
        
        "PartSelect/Part1BtnSet", // part 1 btn
        "PartSelect/Part2BtnSet", // part 2 btn
        "PartSelect/Part3BtnSet", // part 3 btn
        "PartSelect/Part4BtnSet", // part 4 btn
        
        "SelectViewAssets/CharaSelifAreaLabel", // Chara Area Label--
        "SelectViewAssets/CharaSelifSectionLabel", // Chara Section Label--
    };
    
    // エリア内のパート数(5つ目はRegion)
    private static readonly int[] _partCountOfArea = {
        4, 4, 4, 3, 
        1,
    };
    
    // 選択画面で表示するオブジェの種類
    private enum ObjectType {
        /// <summary>
        /// Each value indexes both _objectNameTbl and _objectList, so the two must stay in the same
        /// order; titles, region buttons, part buttons and the two labels are also walked as
        /// contiguous ranges.
        /// </summary>
        BackBtn = 0,
        
        TitleFFEN,
        TitleFFJP,
        TitleFQEN,
        TitleFQJP,
        TitleMPEN,
        TitleMPJP,
        TitleMQEN,
        TitleMQJP,
        
        RegionSelect,
        PartSelect,
        
        RegionBtn01Set,
        RegionBtn02Set,
        RegionBtn03Set,
        RegionBtn04Set,
        RegionBtn05Set,
        Part1BtnSet,
        Part2BtnSet,
        Part3BtnSet,
        Part4BtnSet,
        
        CharaSelifAreaLabel,
        CharaSelifSectionLabel,

        /// <summary>
        /// Sizes _objectList and bounds the Awake loop; it is 22, the name table's length.
        /// </summary>
        MAX,
    };
    
    
    
    // 選択モード
    SelectMode _mode = SelectMode.None;
    
    // ゲームタイプ
    TitleController.GameType _gameType = TitleController.GameType.None;
    
    // 取得しておくオブジェクトのリスト
    GameObject[] _objectList = new GameObject[(int) ObjectType.MAX];
    
    // 遷移済みかどうか
    bool _decidedNextScene = false;
    
    // 通知デリゲート
    public DidSelectAtIndex delegateDidSelectedAtIndex;
    
    /// <summary>
    /// When true, the next switch jumps panels into place instead of animating; both switch methods
    /// and SetDisable clear it, so it affects one switch only.
    /// </summary>
    public bool immediatelyMode = false;
    
    void Awake() {
        updateObjectList();
    }
    
    // Use this for initialization
    void Start () {
    
    }
    
    // 開始処理
    void updateObjectList() {
        // 配列で持っておく分
        for ( int i = 0 ; i < (int) ObjectType.MAX ; i ++ ) {
            // GameObject.Find skips inactive objects, and later code uses these entries without
            // null checks, so every listed object must be active when Awake runs.
            _objectList[i] = GameObject.Find( _objectNameTbl[i] );
        }
    }
    
    // 選択画面を無効にする
    public void SetDisable() {
        // With _mode back at None, the next switch to either panel jumps instead of animating.
        _mode = SelectMode.None;
        _gameType = TitleController.GameType.None;
        
        gameObject.SetActive( false );
        
        immediatelyMode = false;
    }

    // モードエリア画面にする
    // gameType : ゲームタイプ
    // lang     : 言語
    public void SetModeSelectArea( TitleController.GameType gameType, SystemLanguage lang )
    {
        gameObject.SetActive(true);
        _objectList[(int) ObjectType.BackBtn].SetActive(true);

        // 各オブジェクトのリフレッシュ
        GameObject regionPanel = _objectList[(int) ObjectType.RegionSelect];
        GameObject partPanel = _objectList[(int) ObjectType.PartSelect];
        
        regionPanel.SetActive(true);
        
        // Animates only when coming from the part panel; otherwise the part panel is hidden and
        // parked at x = 1500, and the region panel is placed at x = 0.
        if ( _mode != SelectMode.Part || immediatelyMode ) {
            partPanel.SetActive(false);
            
            Vector3 pos = partPanel.transform.position;
            pos.x = 1500;
            partPanel.transform.position = pos;
            
            pos = regionPanel.transform.position;
            pos.x = 0;
            regionPanel.transform.position = pos;
        } else {
            // SpringPosition moves each panel toward its target, and the part panel stays active
            // here so it is seen sliding out.
            SpringPosition spr = partPanel.GetComponent<SpringPosition>();
            spr.target.x = 1500;
            spr.enabled = true;

            spr = regionPanel.GetComponent<SpringPosition>();
            spr.target.x = 0;
            spr.enabled = true;
        }

        // Of the two character labels, only the area label stays visible on this screen.
        for ( int i = (int) ObjectType.CharaSelifAreaLabel ; i <= (int) ObjectType.CharaSelifSectionLabel ; i ++ ) {
			_objectList[i].SetActive( i == (int) ObjectType.CharaSelifAreaLabel );
		}
		
		// モードとゲームタイプを設定
		_gameType = gameType;
		// Set before SetLogo, which reads _mode and _gameType.
		_mode = SelectMode.Area;
		_decidedNextScene = false;

		// ロゴの制御
		SetLogo( lang );
		
		// ユーザーの進行状況から、アイコンを設定する
        // ゲームに対するユーザの進行状況を取得
        UserSettings settings = SharedSettings.currentUser;
        // currentLang names the stamp group to show and currentLangOpposite the one to hide.
        bool isJP = (lang == SystemLanguage.Japanese);
        string currentLang = isJP ? "JP" : "EN";
        string currentLangOpposite = isJP ? "EN" : "JP";
        // The FF game clears this inside the loop, hiding stamps, stamp bases and progress marks
        // on every region.
        bool isAllView = true;

		// Hidden region buttons (the free edition's first four) are skipped.
		for ( int areaIndex = 0 ; areaIndex < 5 ; areaIndex ++ ) {
			
			if ( ! _objectList[(int) ObjectType.RegionBtn01Set + areaIndex].activeSelf ) {
				continue;
			}
			
			// 状態リスト
			bool[] clearList = new bool[] {
				false, false, false, false
			};
			
		    if ( gameType == TitleController.GameType.FF ) {
		        isAllView = false;
            }
		
			// 完了しているパートの数
			bool isClearedArea = false;
			// For FF no case matches, so the count stays 0, isClearedArea stays false and no stamp
			// name is set.
			int clearedCount = 0;
			string gameNameOnStamps = null;
			switch ( gameType )
			{
			// FQ and MQ treat a region as cleared once accomplished parts reach _partCountOfArea
			// for it, e.g. 3 for index 3. MP instead reads its own ALL_ASIA + index category.
			case TitleController.GameType.FQ:
				gameNameOnStamps = "FQ";
                for ( int cNum = 0 ; cNum < 4 ; cNum ++ ) {
                    // Categories run four per region, so region r part c is category r * 4 + c,
                    // e.g. region 2 part 1 is 9.
                    clearList[cNum] = settings.flagQuiz.CategoryProgressStatus(
                        (UserSettings.FlagQuiz.ProgressCategory) ((areaIndex * 4) + cNum)) == 
                        UserSettings.FlagQuiz.ProgressStatus.Accomplished;
                    if ( clearList[cNum] ) {
                        clearedCount++;
                    }
                }
                // 地域内の完了フラグを加味し、地域クリア済みかどうかを判定
                isClearedArea = (clearedCount >= _partCountOfArea[areaIndex]);
				break;
			case TitleController.GameType.MP:
				gameNameOnStamps = "MP";
                for ( int cNum = 0 ; cNum < 4 ; cNum ++ ) {
                    clearList[cNum] = settings.mapPuzzle.CategoryProgressStatus(
                        (UserSettings.MapPuzzle.ProgressCategory) ((areaIndex * 4) + cNum)) == 
                        UserSettings.MapPuzzle.ProgressStatus.Accomplished;
                    if ( clearList[cNum] ) {
                        clearedCount++;
                    }
                }
                // 地域内の完了フラグを加味し、地域クリア済みかどうかを判定(MPは専用のフラグがある)
                isClearedArea = settings.mapPuzzle.CategoryProgressStatus(
                    UserSettings.MapPuzzle.ProgressCategory.ALL_ASIA + areaIndex
                ) == UserSettings.MapPuzzle.ProgressStatus.Accomplished;
				break;
			case TitleController.GameType.MQ:
				gameNameOnStamps = "MQ";
                for ( int cNum = 0 ; cNum < 4 ; cNum ++ ) {
                    clearList[cNum] = settings.mapQuiz.CategoryProgressStatus(
                        (UserSettings.MapQuiz.ProgressCategory) ((areaIndex * 4) + cNum)) == 
                        UserSettings.MapQuiz.ProgressStatus.Accomplished;
                    if ( clearList[cNum] ) {
                        clearedCount++;
                    }
                }
                // 地域内の完了フラグを加味し、地域クリア済みかどうかを判定
                isClearedArea = (clearedCount >= _partCountOfArea[areaIndex]);
				break;
			}
			
			// パートが完了している場合、日本EDでは日本アイコンを、海外EDではENアイコンを表示
			GameObject areaObj = _objectList[(int) ObjectType.RegionBtn01Set + areaIndex];
			Transform areaTrs = _objectList[(int) ObjectType.RegionBtn01Set + areaIndex].transform;
            // Reactivates the whole button subtree first, so the SetActive calls below start from
            // a fully shown button, not from the previous game's state.
            allActive( areaTrs );
			Transform stampBase = areaObj.transform.Find("StampBase");
			if ( stampBase ) {
				stampBase.gameObject.SetActive( isAllView );
			}
			Transform stamp = areaObj.transform.Find("Stamps");
			// "Stamps" must exist under each region button; "StampBase" is optional.
			stamp.gameObject.SetActive( isAllView && isClearedArea );
			if ( isAllView && isClearedArea && gameNameOnStamps != null ) {
	            Transform stampView = stamp.Find(currentLang);
	            for ( int childIndex = 0 ; childIndex < stampView.childCount ; childIndex ++ ) {
	                Transform child = stampView.GetChild( childIndex );
	                // Within the language group only the child named after the game, FQ, MP or MQ,
	                // stays visible.
	                child.gameObject.SetActive( child.gameObject.name == gameNameOnStamps );
	            }
	            stamp.Find(currentLangOpposite).gameObject.SetActive( false );
			}
			
			// パートが完了している場合、アイテム獲得済みを進捗表示で表示しない
			if ( ! isAllView || clearedCount == 0 || isClearedArea ) {
				Transform titleTrs = areaTrs.Find("ProgressMarkTitle");
				if ( titleTrs != null ) {
                    titleTrs.gameObject.SetActive(false);
                } 
			} else {
            	// Reached only when some but not all parts are cleared; only the title matching
            	// the language shows.
            	areaTrs.Find("ProgressMarkTitle/ProgressTitleEN").gameObject.SetActive(!isClearedArea && !isJP);
            	areaTrs.Find("ProgressMarkTitle/ProgressTitleJP").gameObject.SetActive(!isClearedArea && isJP);
			}
			
			// The region whose index equals CountryArea.Oceania gets no per-part marks.
			if ( areaIndex != (int)CountryArea.Oceania ) {
    			for ( int partIndex = 0 ; partIndex < 4 ; partIndex ++ ) {
    				// Mark names count down from the region's part count: in a four-part region
    				// partIndex 0 to 3 uses ProgressMarks4 to ProgressMarks1. In a three-part
    				// region index 3 asks for ProgressMarks0, and names that are not found are
    				// skipped.
    				Transform mark = areaTrs.Find("ProgressMarks" + (_partCountOfArea[areaIndex] - partIndex));
    				if ( mark == null ) {
    				    continue;
                    }
    				if ( ! isClearedArea )
    				{
    				    if ( isAllView ) {
        					// ProgressMark0 shows for an uncleared part only once the region has a
        					// cleared part; ProgressMark1 shows for each cleared part.
        					mark.Find("ProgressMark0").gameObject.SetActive( clearedCount > 0 & ! clearList[partIndex] );
        					mark.Find("ProgressMark1").gameObject.SetActive( clearList[partIndex] );
                        } else {
                            mark.gameObject.SetActive(false);
                        }
    				} else {
    					mark.Find("ProgressMark0").gameObject.SetActive(false);
    					mark.Find("ProgressMark1").gameObject.SetActive(false);
    				}
    			}
            }
		}

		immediatelyMode = false;
    }
    
    /// <summary>
    /// Activates the transform and all descendants depth first; a null transform is ignored.
    /// </summary>
    private void allActive( Transform trs ) {
        if ( trs == null ) {
            return;
        }
        trs.gameObject.SetActive(true);
        for ( int i = 0 ; i < trs.childCount ; i ++ ) {
            Transform c = trs.GetChild(i);
            allActive(c);
        }
    }

    // モードパート画面にする
    // gameType : ゲームタイプ
    // area     : 選択されているエリア
    public void SetModeSelectPart( TitleController.GameType gameType, CountryArea area, SystemLanguage lang )
    {
        gameObject.SetActive(true);
		_objectList[(int) ObjectType.BackBtn].SetActive(true);

        // 各オブジェクトのリフレッシュ
        GameObject regionPanel = _objectList[(int) ObjectType.RegionSelect];
        GameObject partPanel = _objectList[(int) ObjectType.PartSelect];
        
        partPanel.SetActive(true);
        
        // Mirrors the region switch, animating only when coming from the region panel. Otherwise
        // the region panel is hidden and parked at x = -1500, and the part panel is placed at x =
        // 0.
        if ( _mode != SelectMode.Area || immediatelyMode ) {
            regionPanel.SetActive(false);
            
            Vector3 pos = regionPanel.transform.position;
            pos.x = -1500f;
            regionPanel.transform.position = pos;
            
            pos = partPanel.transform.position;
            pos.x = 0f;
            partPanel.transform.position = pos;
        } else {
            SpringPosition spr = regionPanel.GetComponent<SpringPosition>();
            spr.target.x = -1500f;
            spr.enabled = true;

            spr = partPanel.GetComponent<SpringPosition>();
            spr.target.x = 0f;
            spr.enabled = true;
        }
        
        // エリアチャット
        _objectList[(int) ObjectType.CharaSelifAreaLabel].SetActive( false );
        _objectList[(int) ObjectType.CharaSelifSectionLabel].SetActive( true );

        // モードとゲームタイプを設定
        _mode = SelectMode.Part;
        _gameType = gameType;
        _decidedNextScene = false;
        
        // The area value indexes _partCountOfArea, so it must be 0 to 4; e.g. index 3 shows three
        // part buttons and hides the fourth.
        int partCount = _partCountOfArea[(int)(area)];
        for ( int i = 0 ; i < 4 ; i ++ ) {
            _objectList[(int) ObjectType.Part1BtnSet + i].SetActive(
                i < partCount
            );
        }
        
        // ロゴの制御
        SetLogo( lang );
        
        // ユーザーの進行状況から、アイコンを設定する
        // ゲームに対するユーザの進行状況を取得
        UserSettings settings = SharedSettings.currentUser;
        // Progress uses the same area * 4 + part category numbering as the region screen; e.g.
        // area 1 part 2 reads category 6.
        for ( int partIndex = 0 ; partIndex < partCount ; partIndex ++ ) {
            // 状態リスト
            bool isClear = false;
            
		    // 完了しているパートの数
		    switch ( gameType )
		    {
		    // FF has no per-part progress, so its medals stay hidden.
		    case TitleController.GameType.FF:
                break;
		    case TitleController.GameType.FQ:
                isClear = settings.flagQuiz.CategoryProgressStatus(
                    (UserSettings.FlagQuiz.ProgressCategory) ((((int)area) * 4) + partIndex)) == 
                    UserSettings.FlagQuiz.ProgressStatus.Accomplished;
			    break;
		    case TitleController.GameType.MP:
                isClear = settings.mapPuzzle.CategoryProgressStatus(
                    (UserSettings.MapPuzzle.ProgressCategory) ((((int)area) * 4) + partIndex)) == 
                    UserSettings.MapPuzzle.ProgressStatus.Accomplished;
			   break;
		    case TitleController.GameType.MQ:
                isClear = settings.mapQuiz.CategoryProgressStatus(
                    (UserSettings.MapQuiz.ProgressCategory) ((((int)area) * 4) + partIndex)) == 
                    UserSettings.MapQuiz.ProgressStatus.Accomplished;
			    break;
		    }
		    
		    GameObject partObj = _objectList[(int) ObjectType.Part1BtnSet + partIndex];
		    Transform clearMedal = partObj.transform.Find("ClearMedal");
		    if ( clearMedal != null ) {
			    clearMedal.gameObject.SetActive( isClear );
            }
        }
    
        immediatelyMode = false;
    }

    // ロゴの設定
    private void SetLogo( SystemLanguage lang )
    {
        bool isJP = (lang == SystemLanguage.Japanese);

        // While _mode is None the titles keep whatever state they had; both switch methods set
        // _mode before calling this.
        if ( _mode != SelectMode.None )
        {
            // Indexes are ObjectType values; -1 hides every title.
            int titleIndex = -1;
            switch ( _gameType )
            {
            case TitleController.GameType.FF:
                titleIndex = isJP ? (int)ObjectType.TitleFFJP : (int)ObjectType.TitleFFEN;
                break;
            case TitleController.GameType.FQ:
                titleIndex = isJP ? (int)ObjectType.TitleFQJP : (int)ObjectType.TitleFQEN;
                break;
            case TitleController.GameType.MP:
                titleIndex = isJP ? (int)ObjectType.TitleMPJP : (int)ObjectType.TitleMPEN;
                break;
            case TitleController.GameType.MQ:
                titleIndex = isJP ? (int)ObjectType.TitleMQJP : (int)ObjectType.TitleMQEN;
                break;
            }
            
            // Walks the eight title entries, which are contiguous in ObjectType, keeping only the
            // chosen one active.
            for ( int i = (int) ObjectType.TitleFFEN ; i <= (int) ObjectType.TitleMQJP ; i ++ ) {
                _objectList[i].SetActive( titleIndex == i );
            }
        }
    }

    // Update is called once per frame
    void Update () {
    
    }

    // 戻るボタン
    void ClickBack() {
        // 遷移済みじゃない場合だけ
        if ( ! _decidedNextScene ) {
            // Only Back on the area screen sets the lock before notifying; Back on the part screen
            // notifies but leaves Back and Home usable.
            if ( _mode == SelectMode.Area ) {
                _decidedNextScene = true;
            }
            if ( delegateDidSelectedAtIndex != null ) {
                delegateDidSelectedAtIndex( _mode, ButtonID.Back );
            }
        }
    }

    // ホームボタン
    void ClickHome() {
        // 遷移済みじゃない場合だけ
        if ( ! _decidedNextScene ) {
            if ( delegateDidSelectedAtIndex != null ) {
                delegateDidSelectedAtIndex( _mode, ButtonID.Home );
            }
            // The lock is set after notifying, so it stays set even if the listener calls a switch
            // method that clears it.
            _decidedNextScene = true;
        }
    }
    
    // 各ボタン
    void ClickButton00() {
        // 通知する
        if ( delegateDidSelectedAtIndex != null ) {
            // Region and part taps skip the _decidedNextScene check and send the same ButtonID on
            // both screens, told apart only by _mode.
            delegateDidSelectedAtIndex( _mode, ButtonID.AreaPart01 );
        }
    }
    void ClickButton01() {
        // 通知する
        if ( delegateDidSelectedAtIndex != null ) {
            delegateDidSelectedAtIndex( _mode, ButtonID.AreaPart02 ); 
        }
    }
    void ClickButton02() {
        // 通知する
        if ( delegateDidSelectedAtIndex != null ) {
            delegateDidSelectedAtIndex( _mode, ButtonID.AreaPart03 );
        }
    }
    void ClickButton03() {
        // 通知する
        if ( delegateDidSelectedAtIndex != null ) {
            delegateDidSelectedAtIndex( _mode, ButtonID.AreaPart04 );
        }
    }
    void ClickButton04() {
        // 通知する
        if ( delegateDidSelectedAtIndex != null ) {
            delegateDidSelectedAtIndex( _mode, ButtonID.AreaPart05 );
        }
    }
}
