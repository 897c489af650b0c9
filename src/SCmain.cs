/*
 * Runs a sticker screen as a frame-by-frame state machine driven by stickerEventProc, which Update
 * switches on. In get-event mode it shows the new sticker, slides a character and buttons in and
 * out, then flies the sticker onto a suitcase and lets the player tap stickers for a name dialog.
 * Otherwise it shows the suitcase with its lid open or closed. Tween completions come back through
 * tweensEnd, which sets tweenEndFlag and tweenEndId for the waiting states to consume. The button
 * handlers and openCloseSuitecase advance or rewind stickerEventProc directly.
 */
using UnityEngine;
public class SCmain : MonoBehaviour {
	
	//コントーローラー
	GameObject SuitecaseControl;
	
	GameObject userNameLabel;
	
	//ステッカー入手演出
	GameObject stickerTwinkle;
	GameObject stickerObject;
	GameObject stickerForm;
	GameObject stickerSprites;
	GameObject stickerNameLabel;
	
	//枚数表示
	GameObject stickerTotalNumLabel;
	GameObject stickerCollectNumLabel;

	//チズ子
	GameObject chizukoSet;
	GameObject chizukoSerifBalloon;
	/// <summary>
	/// Two speech texts: index 0 is active at start, and setNewSerifOfChizuko swaps to index 1
	/// after the sticker is placed.
	/// </summary>
	GameObject [] chizukoSerifLabels = new GameObject[2];
	/// <summary>
	/// True while no lid tween is running; openCloseSuitecase clears it and caseOpenClosed sets it
	/// again when the rotation finishes.
	/// </summary>
	private bool opencloseFlag = true ;
	
	GameObject suitcaseSet;
	GameObject stickerOnSuitcase;

	GameObject buttonGroup;
	
	GameObject backButton;
	GameObject backButtonObj;
	GameObject forwardButtonObj;
	GameObject stickerController;
	GameObject forwardButtonLabel;
	
	//ネーム虫眼鏡
	GameObject stickerNameDialog;
	GameObject stickerNameDialogArrow;
	
	//完成の証
	GameObject allCollectRibbon;
	
	//ネームタグ
	GameObject userTag;
	
	//数字タグ
	GameObject collectNumber;

	//カメラ
	Camera SuitecaseCamera;
	
	//入手したステッカーの枚数
	private int collectedStickerNum;
	
	//取得しようとしているステッカーの国コード
	private string nowCountryCode;
	
	GameObject suitecaseFront;
	/// <summary>
	/// Label offsets applied by initObjects only when Lang is "EN".
	/// </summary>
	private Vector3 chizukoSerif2ndLine = new Vector3(17,0,-1);
	private Vector3 chizukoSerif3rdLine = new Vector3(0,-54,-1);
	
	/// <summary>
	/// Indexed by the int value of the user's CaseColor in initUserInfo, so that enum's values must
	/// stay within 0 to 2.
	/// </summary>
	private string[] suitecaseSetPath = new string[]{"SuiteCase/SCWhite","SuiteCase/SCBlue","SuiteCase/SCPink"};
    GameObject contentsBG;
	
	//開閉ボタン
	GameObject openButtonObject;
	UILabel openButtonLabel;
	
	/// <summary>
	/// Taken from SCContext.StickerCountryId.Length and used as the loop bound over both SCContext
	/// sticker arrays.
	/// </summary>
	int totalStickerNum;
	string Lang = "EN";
	/// <summary>
	/// Local position, scale and rotation the flying sticker ends at, computed in checkSuitcase and
	/// consumed by stickTheSticker.
	/// </summary>
	Vector3 targetPos;
	Vector3 targetScale;
	Vector3 targetEuler;
	/// <summary>
	/// Set by tweensEnd with the tweened object's name; a waiting state checks both, then clears
	/// them so a stale completion cannot satisfy a later wait.
	/// </summary>
	bool tweenEndFlag;
	string tweenEndId;
	/// <summary>
	/// Current step of the Update state machine: 0 to 16 form the get-event flow, 19 to 22 the
	/// plain suitcase view, and 30 to 31 the ending after the back button.
	/// </summary>
	int stickerEventProc;
	
	/// <summary>
	/// Name of the collider last hit by a tap; dispStickerInfo reads it to find the sticker and its
	/// country code.
	/// </summary>
	string selectedGameObjectName;
	
	//自動復帰用のマーカ
	float timeMarkerA;
	/// <summary>
	/// Times from Time.realtimeSinceStartup; in state 13, five seconds without a sticker tap since
	/// timeMarkerA advances the flow.
	/// </summary>
	float timeMarkerB;
	/// <summary>
	/// Set by the first of openAlbum, openPassport or openHandyCam and never cleared here, so only
	/// one scene change is started.
	/// </summary>
	private bool sceneChangeSwitchOn;

	/// <summary>
	/// Static, so one listener found or created by checkAudioListner is reused by later instances
	/// of this component.
	/// </summary>
	public static AudioListener audioListener;
	
	
	void Awake () {
	// 国コード取得
		nowCountryCode = SCContext.nowCountryCode;
		// initLocale must run before initObjects, because initObjects reads Lang to shift the
		// labels.
		initLocale();
		initObjects();
		checkAudioListner();
	}
	
	//	３番目の初期化処理
	void Start () {
		initUserInfo();
		// Event mode hides the back button, lid button and content background and starts at state
		// 0. Any other launch goes to state 19 if the lid is open, or state 20 to slide the
		// suitcase in closed.
		if(SCContext.launch == SCContext.startingMode.getEvent) {
			backButton.SetActive(false);
			openButtonObject.SetActive(false);
			contentsBG.SetActive(false);
			_isEventModeEnding = false;
			stickerEventProc = 0;//入手見せた演出
		} else {
			setBackButtonOffset();
			buttonGroup.SetActive(false);
			stickedCheck();
			if(!SCContext.suitecaseClosed) {
				stickerEventProc = 19;
			} else {
				stickerEventProc = 20;//自力でスーツケースまでスライドインできた
			}
		}
	}
	
	//	毎フレーム処理
	void Update () {
		switch(stickerEventProc){
			//入手イベントの初期化だから１回しか来ないはず
			case 0:
				// Runs once: load the sticker art and name, play its sound, start the scale-in,
				// then wait in state 1.
				getSticker( nowCountryCode);
				stickerObject.audio.Play();
				startGetStickerEvent();
				stickerEventProc++;
				break;
			//次のプロセス(キラキラ終了)を待つ
			case 1:
				// State 1 only moves on when stickerEventProc is incremented outside Update, as
				// dispTwinkle and gotoNextProcess do.
				break;
			//チズ子＆ボタン出入力イベント
			//チズ子＋ボタンフレームイン
			case 2:
				buttonGroupFrameIn();
				chizukoFrameIn();
				stickerEventProc++;
				break;
			
			// Waits for the chizukoSet tween started in state 2; the complete ribbon also slides
			// in when exactly 20 stickers are counted. State 4 then idles until pushForwardButton
			// moves to 5.
			case 3:
				//チズ子が入り終わるのを待つ
				if(tweenEndFlag & tweenEndId == "chizukoSet")
				{
					chizukoSerifBalloon.SetActive(true);
					tweenEndFlag = false;
					tweenEndId = null;
					if(collectedStickerNum == 20) {
						completeRibbonFrameIn();
					}
					stickerEventProc++;
				}
				break;
			case 4:
				break;
			
			//チズ子＋ボタンフレームアウト
			case 5:
				// The ribbon only slid in when the count was 20, so only then does it slide out.
				if(collectedStickerNum == 20) {
					completeRibbonFrameOut();
				}
				chizukoSerifBalloon.SetActive(false);
				chizukoFrameOut();
				buttonGroupFrameOut();
				stickerEventProc++;
				break;
			case 6:
				//チズ子が出終わるのを待つ
				if(tweenEndFlag & tweenEndId == "chizukoSet" ) {
					tweenEndFlag = false;
					tweenEndId = null;
					stickerEventProc++;
				}
				break;
			
			//スーツケース出力＆ステッカー貼り付け出入力イベント
			//スーツケースフレームイン
			case 7:
				// checkSuitcase must run before the suitcase slides in so targetPos, targetScale
				// and targetEuler are ready when state 8 calls stickTheSticker.
				checkSuitcase();
				suitcaseFrameIn();
				stickerEventProc++;
				break;
			case 8:
				//スーツケースが入り終わるのを待つ
				if(tweenEndFlag & tweenEndId == "suitcaseSet")
				{
					stickerForm.audio.Play();
					stickTheSticker();
					tweenEndFlag = false;
					tweenEndId = null;
					stickerEventProc++;
				}
				break;
			case 9:
				//ステッカーが格納されるのを待つ
				if(tweenEndFlag & tweenEndId == "Sticker") {
					tweenEndFlag = false;
					tweenEndId = null;
					// ステッカー回収演出を表示させる
					GameObject targetSticker = stickerOnSuitcase.transform.FindChild("Sticker" + nowCountryCode).gameObject;
					// The placed sticker was hidden with alpha 0 in checkSuitcase; it is shown now
					// and the flying copy is disabled, so the two appear as one.
					targetSticker.GetComponent<UIPanel>().alpha = 1;
					stickerObject.SetActive(false);
					stickerEventProc++;
				}
				break;
			//チズ子フレームイン
			case 10:
				chizukoFrameIn();
				stickerEventProc++;
				break;
			case 11:
				//チズ子が入り終わるのを待つ
				if(tweenEndFlag & tweenEndId == "chizukoSet") {
					// Does not advance stickerEventProc; state 11 stays until pushForwardButton
					// moves it to 12.
					setNewSerifOfChizuko();
					chizukoSerifBalloon.SetActive(true);
					tweenEndFlag = false;
					tweenEndId = null;
					setNewSelectorLabel();
					buttonGroupFrameIn();
				}
				break;
			case 12:
				chizukoSerifBalloon.SetActive(false);
				chizukoFrameOut();
				buttonGroupFrameOut();
				timeMarkerA = Time.realtimeSinceStartup;
				stickerEventProc++;
				break;
			case 13:
				// Taps on the two named buttons are ignored. A sticker tap shows its dialog and
				// restarts the five-second timer; a miss on a non-sticker or empty space hides the
				// dialog and advances to state 14.
				if ( Input.GetMouseButtonDown(0) ){
					Vector3    mousePosition = Input.mousePosition;
					//	タップ位置のスクリーン座標をワールド座標に変換
					Ray        ray = SuitecaseCamera.ScreenPointToRay( mousePosition );
					RaycastHit hit;
					//	オブジェクトが存在すれば
					if( Physics.Raycast( ray, out hit ) ){
						selectedGameObjectName = hit.collider.gameObject.name;
						if(selectedGameObjectName !="GoCaseBtn" & selectedGameObjectName != "BackGameBtn") {
							if( dispStickerInfo() ) {
								suitcaseSet.audio.Play();
								timeMarkerA = Time.realtimeSinceStartup;
							} else {
								stickerNameDialog.transform.localPosition = new Vector3(-800,800,-10);
								stickerEventProc++;
							}
						}
					}else{
						stickerNameDialog.transform.localPosition = new Vector3(-800,800,-10);
						stickerEventProc++;
					}
				}
				// Also runs with no tap, so after 5 seconds of no sticker taps state 14 brings the
				// buttons back.
				timeMarkerB = Time.realtimeSinceStartup;
				if(timeMarkerB - timeMarkerA >= 5) {
					stickerEventProc++;	//ネームダイアログを消す処理に進む
				}
				break;
			
			case 14:
				// States 14 to 16 show the buttons, wait in 15 for pushForwardButton, then hide
				// them and return to 13 with a fresh timer.
				buttonGroupFrameIn();
				stickerEventProc++;
				break;
			case 15:break;
			case 16:
				buttonGroupFrameOut();
				timeMarkerA = Time.realtimeSinceStartup;
				stickerEventProc = 13;
				break;
			//スーツケースから遷移した時
			case 19:
				// Lid already open: set it to -120 degrees with no tween, set both the localize
				// key and the shown text of the lid button to the close label, and rest in 22.
				suitecaseFront.transform.localEulerAngles = new Vector3(-120,0,0);
				openButtonObject.transform.FindChild("Label").GetComponent<UILocalize>().key = "SC_Close";
				openButtonLabel.text= Localization.instance.Get("SC_Close");
				stickerCollectNumLabel.GetComponent<UILabel>().text = collectedStickerNum.ToString();
				userTag.transform.localPosition = new Vector3(-245,420,0);
                suitcaseSet.transform.localPosition = Vector3.zero;
				stickerEventProc = 22;
				break;
			case 20:
				// Lid closed: slide the suitcase in and go to 21, where sticker taps are handled
				// until openCloseSuitecase opens the lid and moves to 22.
				stickerCollectNumLabel.GetComponent<UILabel>().text = collectedStickerNum.ToString();
				userTag.transform.localPosition = new Vector3(-245,420,0);
				suitcaseFrameIn();
				stickerEventProc++;
				break;
			case 21:
				//スーツケースに入った時だけネームダイアログ表示
				if ( Input.GetMouseButtonDown(0) ){
					Vector3    mousePosition = Input.mousePosition;
					//	タップ位置のスクリーン座標をワールド座標に変換
					Ray        ray = SuitecaseCamera.ScreenPointToRay( mousePosition );
					RaycastHit hit;
					//	オブジェクトが存在すれば
					if( Physics.Raycast( ray, out hit ) ){
						selectedGameObjectName = hit.collider.gameObject.name;
						if(selectedGameObjectName !="GoCaseBtn" & selectedGameObjectName != "BackGameBtn") {
							if( dispStickerInfo() ) {
								suitcaseSet.audio.Play();
								timeMarkerA = Time.realtimeSinceStartup;
							} else {
								// Unlike state 13, a miss here only hides the dialog and leaves
								// the state unchanged.
								stickerNameDialog.transform.localPosition = new Vector3(-800,800,-10);
							}
						}
					}else{
						stickerNameDialog.transform.localPosition = new Vector3(-800,800,-10);
					}
				}
				break;
			case 22:
			    break;
			// 外部終了
			case 30:
				// Reached only from pushBackButton; signals the end once through
				// SCContext.eventEnded, then idles in 31.
				SCContext.eventEnded = true;
				stickerEventProc++;
				break;
			case 31:
				break;
			default:
				break;	
		}
	}
	
	/// <summary>
	/// Uses GameObject.Find, which only returns active objects, so every path looked up here has to
	/// be active in the scene at Awake time.
	/// </summary>
	private void initObjects() {
		SuitecaseControl = GameObject.Find("SuitecaseControl");
		userNameLabel = GameObject.Find("PresentUserNameLabel");
		stickerTwinkle = GameObject.Find("StickerKira");
		stickerObject = GameObject.Find("GetedSticker");
		stickerForm = GameObject.Find("GetedSticker/Sticker");
		stickerSprites = GameObject.Find("GetedSticker/Sticker/Sprite");
		stickerNameLabel = GameObject.Find("stickerNameLabel");
		//枚数表示
		stickerTotalNumLabel = GameObject.Find("TotalNumLabel");
		stickerCollectNumLabel = GameObject.Find("CorectNumLabel");
		//チズ子
		chizukoSet = GameObject.Find ("chizukoSet");
		chizukoSerifBalloon = GameObject.Find ("ChizukoSelif");
		chizukoSerifLabels[0] = GameObject.Find ("SelifLabels0");
		chizukoSerifLabels[1] = GameObject.Find ("SelifLabels1");
		//スーツケース
		suitcaseSet = GameObject.Find ("suitcaseSet");
		//ネーム虫眼鏡
		stickerNameDialog = GameObject.Find ("StickerNameDialog");
		// A missing child here throws, as FindChild returns null and .gameObject is read from it.
		stickerNameDialogArrow = stickerNameDialog.transform.FindChild("stickerNameBaseArrow").gameObject;
		//完成の証
		allCollectRibbon = GameObject.Find("AllCorectRibon");
		//ボタン
		buttonGroup = GameObject.Find("buttons");
		backButton = GameObject.Find("StickerAsset/2D/BackButton");
		backButtonObj = GameObject.Find("BackGameBtn");
		openButtonObject = GameObject.Find("StickerAsset/2D/openButton");
		openButtonLabel = GameObject.Find("StickerAsset/2D/openButton/Label").GetComponent<UILabel>();
		forwardButtonObj = GameObject.Find ("GoCaseBtn");
		userTag = GameObject.Find("PresentUserTag");
		collectNumber = GameObject.Find("CorectNumer");
		forwardButtonLabel = forwardButtonObj.transform.FindChild("CommonBtn0Label").gameObject;
		//カメラ
		SuitecaseCamera = GameObject.Find("SuitecaseCamera").camera;
		//コントローラー
		stickerController = GameObject.Find ("SuitecaseControl");
		//コンテンツBG
		contentsBG = GameObject.Find("ContentsBG");
 		//言語切替
		if(Lang == "EN") {
			GameObject.Find("getTxtBottomLabel").transform.localPosition = chizukoSerif2ndLine;
			stickerNameLabel.transform.localPosition = chizukoSerif3rdLine;
		}
	}
	
	private void initLocale() {
		
		// Any language other than "Japanese" is treated as English.
		Lang = Localization.instance.currentLanguage == "Japanese" ? "JP" :  "EN";
		CountriesInfo.SharedInstance.SetLanguage(Lang);
	}
	
	//ユーザー情報の初期化処理
	//		・ユーザー名の表示になるはず
	//		・受け取ったことのないステッカーをデコレーション
	//		・収集ステッカー数の表示
	private void initUserInfo() {
		// Builds the name label, instantiates the case prefab matching the user's case colour
		// under suitcaseSet and finds its front lid.
		string nameLabel = SharedSettings.currentUser.userId.NameWithHonorific(SharedSettings.common.language);
		UserSettings.UserId.CaseColor sucaseColor = SharedSettings.currentUser.userId.caseColor;
		userNameLabel.GetComponent<UILabel>().text  = nameLabel;
		//ケースセット
		GameObject set = (GameObject)GameObject.Instantiate(ResourcesEx.Load(suitecaseSetPath[(int)sucaseColor]));
		set.transform.parent = suitcaseSet.transform;
		set.transform.localPosition = Vector3.zero;
		suitecaseFront = set.transform.FindChild("caseFront").gameObject;
		stickerOnSuitcase = GameObject.Find("Stickers");
		chizukoSerifLabels[0].SetActive(true);
		chizukoSerifLabels[1].SetActive(false);
		chizukoSerifBalloon.SetActive(false);
		totalStickerNum = SCContext.StickerCountryId.Length;
		collectedStickerNum = 0;
		//	StickersにないステッカーのGameOBjectはNON_ACTIVE
		for(int i=0;i<totalStickerNum;i++) {
			string targetStickerObjName = "Sticker" + SCContext.StickerCollectionCountries[i];
			GameObject stickerObj = GameObject.Find(targetStickerObjName);
			stickerObj.SetActive(false);
			//ためしに入ってる分数をカウント
			if(SharedSettings.currentUser.sticker.existsCountryIdInStcikers(SCContext.StickerCountryId[i])) {
				collectedStickerNum++;
			}
		}
		// Produces the total half of the counter, such as "/20" for twenty countries.
		stickerTotalNumLabel.GetComponent<UILabel>().text = "/" + totalStickerNum.ToString();
		// 完成したときのコンプリートの証の言語テキスト表示設定
		if(Lang == "JP") {
			// Only the ribbon text matching Lang stays active.
			allCollectRibbon.transform.FindChild("stickerAllcollectTxtEN").gameObject.SetActive(false);
		}else {
			allCollectRibbon.transform.FindChild("stickerAllcollectTxtJP").gameObject.SetActive(false);
		}
	}
	
	//入手したステッカーの情報取得と
	//	ステッカーフレームイン→きらきら登場→数字表示更新
	private void startGetStickerEvent() {
		//キラキラ
		stickerTwinkle.SetActive(false);
		// Play forward then Reset, a pattern used by every tween helper below, restarts the tween
		// from its start even if it already ran.
		TweenScale scaleTween = stickerObject.GetComponent<TweenScale>();
		scaleTween.Play(true);
		scaleTween.Reset();
		//	枚数表示をインクリメント
		stickerCollectNumLabel.GetComponent<UILabel>().text = collectedStickerNum.ToString();
		
	}
	
	//	キラキラを表示
	private void dispTwinkle() {
		stickerTwinkle.SetActive(true);
		stickerEventProc++;
	}
	
	//ステッカーフレームアウト
	private void gottenStickerFrameOut() {
		TweenPosition positionTween = stickerObject.GetComponent<TweenPosition>();
		positionTween.Play(true);
		positionTween.Reset();
	}
	
	//ステッカー情報取得
	private void getSticker(string countryCode) {
		string spritesName = "Sticker" + countryCode;
		stickerSprites.GetComponent<UISprite>().spriteName = spritesName;
		UIAtlas atlas = stickerSprites.GetComponent<UISprite>().atlas;
		// Scales the sprite transform to the sprite's outer pixel size in the atlas, e.g. a 120 by
		// 90 sprite gives scale (120, 90, 1).
		float h = (atlas.GetSprite(spritesName).outer.height);
		float w = (atlas.GetSprite(spritesName).outer.width);
		stickerSprites.transform.localScale = new Vector3(w, h, 1);
      	Country country = CountriesInfo.SharedInstance.GetCountryWithCode(countryCode);
    	stickerNameLabel.GetComponent<UILabel>().text = country.sticker;
	}
	
	//スーツケースの情報取得
	private void checkSuitcase() {
		stickedCheck();
		GameObject targetSticker = stickerOnSuitcase.transform.FindChild("Sticker" + nowCountryCode).gameObject;
		// Converts the sticker's suitcase-space values by 480/430 into the flying sticker's space:
		// a local position of (215, -86, 0) becomes (240, -96, 0). Rotation is kept unchanged.
		targetPos = targetSticker.transform.localPosition * 480 / 430;
		targetScale = targetSticker.transform.localScale * 480 / 430;
		targetEuler = targetSticker.transform.localEulerAngles;
		// Hidden until state 9, so the flying sticker lands where this one will appear.
		targetSticker.GetComponent<UIPanel>().alpha = 0;
	}
	
	//入手済みのは出しとく
	//追加の場合のアニメーションはupdateで管理
	private void stickedCheck() {
		// Finds stickers by child name under stickerOnSuitcase, which also works for the objects
		// initUserInfo deactivated, unlike GameObject.Find.
		for(int i=0;i<totalStickerNum;i++) {
			if(SharedSettings.currentUser.sticker.existsCountryIdInStcikers(SCContext.StickerCountryId[i])) {
				string targetStickerObjName = "Sticker" + SCContext.StickerCollectionCountries[i];
				GameObject stickerObj = stickerOnSuitcase.transform.FindChild(targetStickerObjName).gameObject;
				stickerObj.SetActive(true);
			}
		}
	}
	
	//チズ子のセリフ新しいのに
	private void setNewSerifOfChizuko() {
			chizukoSerifLabels[0].SetActive(false);
			chizukoSerifLabels[1].SetActive(true);
	}
	
	
	/// <summary>
	/// Updates both the UILocalize key and the current text of the forward button label.
	/// </summary>
	private void setNewSelectorLabel() {
		forwardButtonLabel.GetComponent<UILocalize>().key = "SC_ViewMyCollectionTxt";
		Localization localeObj = Localization.instance;
		forwardButtonLabel.GetComponent<UILabel>().text = localeObj.Get ("SC_ViewMyCollectionTxt");
	}
	
	//ボタンのメソッド
	//進むボタンでスーツケースに移行
	private void pushForwardButton() {
		// Once the back button has been pressed, forward presses no longer advance the flow.
		if( _isEventModeEnding ) {
			return;
		}
		forwardButtonObj.audio.Play();
		stickerEventProc++;
	}
	
	//戻るボタンでステージセレクトに移行
	private void pushBackButton() {
		_isEventModeEnding = true;
		backButtonObj.audio.Play();
		// Chooses which tweens to run by the current state: 4 has the gotten sticker and the
		// character on screen, 11 the suitcase and the character, and 15 the suitcase. Every case
		// ends in state 30.
		if(stickerEventProc == 4) {
			gottenStickerFrameOut();
		}
		if(stickerEventProc == 4 & collectedStickerNum == 20) {
			completeRibbonFrameOut();
		}
		if(stickerEventProc == 11 | stickerEventProc == 15) {
			suitcaseFrameOut();
		}
		if(stickerEventProc == 4 | stickerEventProc == 11) {
			chizukoSerifBalloon.SetActive(false);
			chizukoFrameOut();
		}
		userTagFrameOut();
		collectNumberFrameOut();
		buttonGroupFrameOut();
		stickerEventProc = 30;
	}
	
	//結果を表示するまで待った後に次の処理へ進むメソッド
	private void gotoNextProcess() {
		stickerEventProc++;
	}
	
	
	//Tween系メソッド
	//チズ子のフレームイン
	private void chizukoFrameIn() {
		// Slides in from x = -1200 to the origin over 0.5 seconds and reports to tweensEnd on the
		// controller, where the waiting states see the name "chizukoSet".
		TweenPosition twPos = chizukoSet.GetComponent<TweenPosition>();
		twPos.from = new Vector3(-1200,0,0);
		twPos.to = Vector3.zero;
		twPos.duration = 0.5f;
		twPos.eventReceiver = stickerController;
		twPos.callWhenFinished = "tweensEnd";
		twPos.Play(true);
		twPos.Reset();
	}
	
	//チズ子のフレームアウト
	private void chizukoFrameOut() {
		TweenPosition twPos = chizukoSet.GetComponent<TweenPosition>();
		twPos.to = new Vector3(-1200,0,0);
		twPos.from = Vector3.zero;
		twPos.duration = 0.5f;
		twPos.eventReceiver = stickerController;
		twPos.callWhenFinished = "tweensEnd";
		twPos.Play(true);
		twPos.Reset();
	}
	
	//ボタンのフレームイン
	private void buttonGroupFrameIn() {
		// Relies on the component order on the button group: index 0 is the slide-in tween and
		// index 1 the slide-out.
		TweenPosition[] twPos = buttonGroup.GetComponents<TweenPosition>();
		twPos[0].Play(true);
		twPos[0].Reset();
	}
	
	//ボタンのフレームアウト
	private void buttonGroupFrameOut() {
		TweenPosition[] twPos = buttonGroup.GetComponents<TweenPosition>();
		twPos[1].Play(true);
		twPos[1].Reset();
	}
	
	//コンプリートリボンのフレームイン
	private void completeRibbonFrameIn() {
		// The same index rule applies to the ribbon: index 0 slides in and index 1 slides out.
		TweenPosition[] twPos = allCollectRibbon.GetComponents<TweenPosition>();
		twPos[0].Play(true);
		twPos[0].Reset();
	}
	
	//コンプリートリボンのフレームアウト
	private void completeRibbonFrameOut() {
		TweenPosition[] twPos = allCollectRibbon.GetComponents<TweenPosition>();
		twPos[1].Play(true);
		twPos[1].Reset();
	}
	
	//スーツケースのフレームイン
	private void suitcaseFrameIn() {
		// Rises from y = -1000; its completion reaches tweensEnd as "suitcaseSet", which state 8
		// waits for.
		TweenPosition twPos = suitcaseSet.GetComponent<TweenPosition>();
		twPos.from = new Vector3(0, -1000,0);
		twPos.to = Vector3.zero;
		twPos.duration = 0.5f;
		twPos.eventReceiver = stickerController;
		twPos.callWhenFinished = "tweensEnd";
		twPos.Play(true);
		twPos.Reset();
	}
	
	//スーツケースのフレームアウト
	private void suitcaseFrameOut() {
		TweenPosition twPos = suitcaseSet.GetComponent<TweenPosition>();
		twPos.to = new Vector3(0,1000,0);
		twPos.from = Vector3.zero;
		twPos.duration = 0.5f;
		twPos.eventReceiver = stickerController;
		twPos.callWhenFinished = "tweensEnd";
		twPos.Play(true);
		twPos.Reset();
	}
	
	//user名プレートのフレームアウト
	private void userTagFrameOut() {
		TweenPosition userTP = userTag.GetComponent<TweenPosition>();
		TweenRotation userTR = userTag.GetComponent<TweenRotation>();
		userTP.Play(true);
		userTR.Play(true);
		userTP.Reset();
		userTR.Reset();
	}
	
	//数字プレートのフレームアウト
	private void collectNumberFrameOut() {
		TweenPosition numberTP = collectNumber.GetComponent<TweenPosition>();
		numberTP.Play(true);
		numberTP.Reset();
	}
	
	//ステッカーの格納
	private void stickTheSticker() {
		//キラキラの所在がおかしいので消す
		stickerTwinkle.SetActive(false);
		
		// Position, scale and rotation all run together from their starts toward the targets from
		// checkSuitcase. Only the position tween, starting at (0, 165, 0), has a finish callback.
		TweenPosition twPos = stickerForm.GetComponent<TweenPosition>();
		TweenScale twScl = stickerForm.GetComponent<TweenScale>();
		TweenRotation twRtn = stickerForm.GetComponent<TweenRotation>();
		twScl.to = targetScale;
		twRtn.to = targetEuler;		
		twPos.from = new Vector3(0,165,0);
		twPos.to = targetPos;
		twPos.eventReceiver = stickerController;
		twPos.callWhenFinished = "tweensEnd";
		twPos.Play(true);
		twScl.Play(true);
		twRtn.Play(true);
		twPos.Reset();
		twScl.Reset();
		twRtn.Reset();
		
	}
	
	//スーツケースのふたの開け閉め
	private void openCloseSuitecase() {
		// Ignores presses while a lid tween is still running.
		if(!opencloseFlag) return;

		TweenRotation lidTween = suitecaseFront.GetComponent<TweenRotation>();
		if(lidTween == null) {
			lidTween = suitecaseFront.AddComponent<TweenRotation>();
		}
		// Opening rotates the lid from about 0 to -120 degrees and moves state 21 to 22; closing
		// reverses it and moves 22 back to 21, where sticker taps are handled.
		if(SCContext.suitecaseClosed) {
			lidTween.from = new Vector3(-0.01f,0,0);
			lidTween.to = new Vector3(-120,0,0);
			openButtonObject.transform.FindChild("Label").GetComponent<UILocalize>().key = "SC_Close";
			openButtonLabel.text= Localization.instance.Get("SC_Close");
			SCContext.suitecaseClosed = false;
			stickerEventProc++;
		}else{
			lidTween.from = new Vector3(-120,0,0);
			lidTween.to = new Vector3(0,0,0);
			openButtonObject.transform.FindChild("Label").GetComponent<UILocalize>().key = "SC_Open";
			openButtonLabel.text = Localization.instance.Get("SC_Open");
			SCContext.suitecaseClosed = true;
			stickerEventProc--;
		}
		
		// The callback goes to caseOpenClosed rather than tweensEnd, so lid moves never satisfy
		// the tween waits in Update.
		lidTween.eventReceiver = SuitecaseControl;
		lidTween.callWhenFinished = "caseOpenClosed";
		lidTween.duration = 0.4f;
		lidTween.Play(true);
		lidTween.Reset();
		opencloseFlag = false;
	}
	
	void caseOpenClosed() {
		opencloseFlag = true;
	}
	
	
	//タップステッカー情報表示
	private bool dispStickerInfo() {
		// Only names starting with "Sticker" show a dialog; the country code is taken as the last
		// three characters of the name.
		if(selectedGameObjectName == null || selectedGameObjectName.Substring(0,7) != "Sticker") {
			return false;
		}
		Vector3 dialogPos;
		float arrowPosX = 0;
		// Screen width in units where the height is 480: a 1136 by 640 screen gives 1136 * 0.75 =
		// 852, so limitHolizontalPos is 622.
		float scrWidth = Screen.width * (480 / (float)Screen.height);
		// ダイアログ横位置の右左の限界
		float limitHolizontalPos = scrWidth - 230;
		int nLen = selectedGameObjectName.Length;
		string countryCode = selectedGameObjectName.Substring(nLen-3);
		Country country = CountriesInfo.SharedInstance.GetCountryWithCode(countryCode);
		
		GameObject tappedSticker = GameObject.Find(selectedGameObjectName);
		
		stickerNameDialog.transform.FindChild ("FindCountryNameLabel").GetComponent<UILabel> ().text = country.countryName;
		stickerNameDialog.transform.FindChild ("StickerNameLabel").GetComponent<UILabel> ().text = country.sticker;
		Vector3 stickerPos = tappedSticker.transform.localPosition;
		Vector3 tmpStkrPos = stickerPos * 480 / 430;
		Vector2 stickerScale = tappedSticker.transform.FindChild ("Sprite").transform.localScale;
		Vector2 offset = new Vector2(454,166);
		float dialogOffsetY = (stickerScale.y + offset.y) / 2 + 30;
		// Clamps the dialog inside the limit and moves the arrow by the overflow: a sticker at x =
		// 600 scales to about 669.8, so the dialog sits at 622 and the arrow at about 47.8.
		if(tmpStkrPos.x > limitHolizontalPos) {
			dialogPos.x = limitHolizontalPos;
			arrowPosX = tmpStkrPos.x - limitHolizontalPos;
		}else if(tmpStkrPos.x < -limitHolizontalPos) {
			dialogPos.x = -limitHolizontalPos;
			arrowPosX = tmpStkrPos.x + limitHolizontalPos;
		}else {
			dialogPos.x = tmpStkrPos.x;
			arrowPosX = 0;
		}
		stickerNameDialogArrow.transform.localPosition = new Vector3(arrowPosX, 0, 0);
		//下にはみ出すときは上に出して、それ以外は下に出す
		if(tmpStkrPos.y - dialogOffsetY < -200) {
			dialogPos.y = tmpStkrPos.y + dialogOffsetY;
			stickerNameDialogArrow.transform.eulerAngles = new Vector3(0,0,0);
		}else {
			dialogPos.y = tmpStkrPos.y - dialogOffsetY;
			stickerNameDialogArrow.transform.eulerAngles = new Vector3(0, 0, 180);
		}
		dialogPos.z = -10;
		stickerNameDialog.transform.localPosition = dialogPos;
		return true;
	}

	// BACKボタンのオフセットをスクリーンの左端にそろえる
	private void setBackButtonOffset() {
		// Same scaled half-width as in dialogPos: on a 1136 by 640 screen backPosX is 852, so the
		// button sits at x = -792, 60 units from the left edge.
		float backPosX = Screen.width * (480 / (float)Screen.height);
		Vector3 bbPos = backButton.transform.localPosition;
		bbPos.x =  60 - backPosX;
		backButton.transform.localPosition = bbPos;
	}
	
	void openAlbum() {
		if(!sceneChangeSwitchOn) {
			sceneChangeSwitchOn = true;
			ImagePhoto.ImagePhotoEventLoader.startEvent(
			ImagePhoto.ImagePhotoEventLoader.startingMode.album,
			CountryArea.Asia, 1);
		}
	}
	
	void openPassport() {
		if(!sceneChangeSwitchOn) {
			sceneChangeSwitchOn = true;
			SceneChange.GetGlobalThisComponent().
				StartLoadLevelWithPushHistory("Passport");
		}
	}
	void openHandyCam() {
		if(!sceneChangeSwitchOn) {
			sceneChangeSwitchOn = true;
			PrizeMovie.PrizeMovieLoader.StartEvent( CountryArea.None );
		}
	}
	
	//	AUDIOターゲットがなければ作る
	private void checkAudioListner() {
		// AudioListenerが存在しない場合、自前のを作る
		if( audioListener == null ) {
			// シーン中を探す
			audioListener = FindObjectOfType( typeof(AudioListener) ) as AudioListener;
			
			// それでもなければ自前で作る
			if( audioListener == null ) {
				audioListener = new GameObject( "_AudioListener" ).AddComponent<AudioListener>();
			}
		}
	}
	
	//	tween終了
	private void tweensEnd( UITweener tween ) {
		// The transform name identifies which tween finished; only one pair is kept, so a later
		// completion overwrites an earlier one not yet consumed.
		tweenEndFlag = true;
		tweenEndId = tween.transform.name;
	}

    #region EventEnded
    /// <summary>
    /// Set by pushBackButton to block pushForwardButton; Start resets it in event mode.
    /// </summary>
    bool _isEventModeEnding = false;
    #endregion
}
