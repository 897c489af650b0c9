/*
 * Runs the ending screen as a phase machine. Awake looks up scene objects by path, loads the
 * name-sorted country list, their small flag textures and the flag prefab, and builds a handler
 * per phase. Each frame, Update runs the current phase's handler, then scrolls, fades the counter
 * panel and counts down the timer, in that order. SetNextPhase raises _IsFirstUpdateChangePhase so
 * the new handler runs its one-time setup on its first frame and then clears the flag. Phases
 * advance on the timer or on the world y of scrolled objects, ending with the last message held at
 * y 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EDSceneController : MonoBehaviour {
	/// <summary>
	/// Each value indexes both _objectList and _objectNameTbl, so the enum and the table must stay
	/// in the same order. MAX is the entry count.
	/// </summary>
	private enum ObjectType{
		ScrollView = 0,
		JourneyAreaTitle,
		JourneyAreaTitle_Label,
		GoodJobAnim_GoodjobEn,
		GoodJobAnim_GoodjobJp,
		AllClearMessage,
		UserInfoArea,
		UserInfoArea_UserPhoto,
		UserInfoArea_UserName,
		NumberOfCompleteCountriesLabel,
		LetsCountLabel,
		LastMessage,
		CountOfCountriesPanel,
		CountOfCountriesLabel,

		MAX,
	}

	private GameObject[] _objectList 						= new GameObject[(int)ObjectType.MAX];
	private Transform	_scrollViewTransform;
	private GameObject	_flagSetObj;
	private GameObject	_prevFlagObj;
	private Texture2D[]	_flagTextures;
	private List<Country> _countriesList;
	/// <summary>
	/// Index of the next country to spawn. It also indexes _flagTextures, which parallels
	/// _countriesList.
	/// </summary>
	private int			_nextCountryIndex;
	private bool		_enableScroll;
	private Phase		_phase;
	/// <summary>
	/// Raised by SetNextPhase and cleared by each handler once its one-time setup has run.
	/// </summary>
	private bool 		_IsFirstUpdateChangePhase;

	/// <summary>
	/// Seconds left, counted down by updateTimer and clamped at 0. Phases that wait on it move on
	/// once it reaches 0.
	/// </summary>
	private float		_timer;
	private FadeAudioSource _fadeAudio;

	/// <summary>
	/// Counts flags whose appear callback has fired. It drives the counter panel's fade-in and its
	/// text.
	/// </summary>
	private int			_countOfShowFlags;
	private float		_panelAlphaCountOfShowFlags;
	private bool		_isPanelAlphaFadeOut;

	/// <summary>
	/// Values index delegatePhaseUpdate, so their order must match the array built in setUp. Start
	/// and AllClearMessage share 0.
	/// </summary>
	private enum Phase{
		Start = 0,
		AllClearMessage = 0,
		ShowMessageTraveledCountry,
		ShowCountries,
		ShowLastMessage,
		Max
	}

	private delegate void DelegatePhaseUpdate();
	private DelegatePhaseUpdate[] delegatePhaseUpdate;	


	/// <summary>
	/// Paths are looked up with GameObject.Find, which finds only active objects, so every listed
	/// object must be active when Awake runs.
	/// </summary>
	private static readonly string[] _objectNameTbl = {
		"EndingAssets/ScrollView",
		"EndingAssets/JourneyAreaTitle",
		"EndingAssets/JourneyAreaTitle/Label",
		"EndingAssets/TextAnime_GoodjobEn",
		"EndingAssets/TextAnime_GoodjobJp",
		"EndingAssets/AllClearMessage",
		"EndingAssets/UserInfoArea",
		"EndingAssets/UserInfoArea/UserPhoto",
		"EndingAssets/UserInfoArea/UserNameLabel",
		"EndingAssets/NumberOfCompleteCountriesLabel",
		"EndingAssets/LetsCountLabel",
		"EndingAssets/LastMessage",
		"UI Root (2D)/Panel",
		"UI Root (2D)/Panel/CountOfCountriesLabel",
	};

	void Awake(){
		updateObjectList();

		// Country data and Localization are switched to the saved language before setUp reads
		// localized country names.
		CountriesInfo.SharedInstance.SetLanguageFromSettings ();
		
		Localization.instance.currentLanguage = SharedSettings.common.language.ToString();
		
		setUp ();
	}

	void updateObjectList(){
		int count = (int)ObjectType.MAX;

		for(int i = 0; i < count; i++){
			_objectList[i] = GameObject.Find( _objectNameTbl[i] );
		}

		// ScrollView is the parent that objects are moved under so that Scrolling carries them
		// upward.
		_scrollViewTransform = _objectList [(int)ObjectType.ScrollView].transform;
	}

	void Start () {
		// Only sets the phase value. The setup flag raised by setUp in Awake stays set, so the
		// first Update still runs the all-clear setup.
		_phase = Phase.AllClearMessage;
	}

	void setUp(){
		delegatePhaseUpdate = new DelegatePhaseUpdate[]{
			new DelegatePhaseUpdate( Update_PhaseAllClearMessage ),
			new DelegatePhaseUpdate( Update_PhaseShowMessageTraveledCountry ),
			new DelegatePhaseUpdate( Update_PhaseShowCountries ),
			new DelegatePhaseUpdate( Update_PhaseShowLastMessage ),
		};
		
		// The country order here decides the order in which flags appear, three per row.
		_countriesList = CountriesInfo.SharedInstance.GetCountriesOrderName ( SharedSettings.common.language );

		_flagSetObj = ( GameObject )ResourcesEx.Load( "ED/FlagSet", typeof( GameObject ) );

		GameObject backTitle = GameObject.Find ("BackTitleBtn");
		
		if (backTitle) {
			backTitle.GetComponent<backToTitle>().delegateOnClickBackButton = BackToTitileButtonOnClick;
		}


		_flagTextures = new Texture2D[_countriesList.Count];
		
		for (int i = 0; i < _countriesList.Count; i++) {
			_flagTextures [i] = ResourcesEx.Load (string.Format ("Flags/small/{0}", _countriesList [i].countryCode)) as Texture2D;
		}

		_countOfShowFlags = 0;
		SetNextPhase (Phase.AllClearMessage);
	}

	void Update () {
		// Runs the handler whose array position equals the current phase value.
		delegatePhaseUpdate [(int)_phase] ();
		Scrolling ();
		UpdatePanelAlpha ();
		updateTimer ();
	}

	void updateTimer(){
		if (_timer > 0) {
			_timer -= Time.deltaTime;

			if( _timer < 0 ){
				_timer = 0;
			}
		}
	}

	/// <summary>
	/// Shows the "good job" animation in the user's language and plays its audio. Fills the title
	/// with the user name and sets the name and photo. Hides the later texts, then waits 3 seconds.
	/// </summary>
	void Update_PhaseAllClearMessage(){
		if (_IsFirstUpdateChangePhase) {
			_timer = 3;

			_objectList[(int)ObjectType.LastMessage].SetActive(false);

			_objectList[(int)ObjectType.JourneyAreaTitle].SetActive(false);

			_objectList[(int)ObjectType.NumberOfCompleteCountriesLabel].SetActive(false);

			_objectList[(int)ObjectType.LetsCountLabel].SetActive(false);

			string userName = SharedSettings.currentUser.userId.NameWithHonorific ();
			
			UILabel allClearMessage = _objectList [(int)ObjectType.JourneyAreaTitle_Label].GetComponent<UILabel> ();
			allClearMessage.text = System.String.Format (Localization.instance.Get ("ED_MESSAGE_TRAVED_COUNTRIES"), userName);
			
			GameObject userNameLabel = _objectList [(int)ObjectType.UserInfoArea_UserName];
			UILabel userNameLb = userNameLabel.GetComponent<UILabel> ();
			userNameLb.text = userName;
			
			userNameLabel = _objectList [(int)ObjectType.UserInfoArea_UserPhoto];
			UITexture userPhoto = userNameLabel.GetComponent<UITexture> ();
			UserSettings user = SharedSettings.currentUser;
			Texture texture = user.userId.faceImage;
			
			// A user without a face image gets the default boy or girl picture, chosen by gender.
			if (texture == null) {
				if (user.userId.gender == UserSettings.UserId.Gender.Boy) {
					texture = ResourcesEx.Load ("FaceDefault/FaceImageB") as Texture;
				} else {
					texture = ResourcesEx.Load ("FaceDefault/FaceImageG") as Texture;
				}
			}
			
			userPhoto.mainTexture = texture;
			
			bool isJapanese = SharedSettings.common.language == SystemLanguage.Japanese;
			_objectList [(int)ObjectType.GoodJobAnim_GoodjobEn].SetActive (!isJapanese);
			_objectList [(int)ObjectType.GoodJobAnim_GoodjobJp].SetActive (isJapanese);

			if (isJapanese) {
				_objectList[(int)ObjectType.GoodJobAnim_GoodjobJp].audio.Play();
			} else {
				_objectList[(int)ObjectType.GoodJobAnim_GoodjobEn].audio.Play();
			}


			_IsFirstUpdateChangePhase = false;
		}

		// On the setup frame _timer is 3. updateTimer runs after this handler, so the next phase
		// starts about 3 seconds later.
		if (_timer <= 0) {
			SetNextPhase( Phase.ShowMessageTraveledCountry );
		}
	}

	/// <summary>
	/// Shows the title and the count prompt. Moves the intro objects under the scroll view so they
	/// rise with it, starts scrolling, then waits 3.5 seconds.
	/// </summary>
	void Update_PhaseShowMessageTraveledCountry(){
		if (_IsFirstUpdateChangePhase) {
			_objectList[(int)ObjectType.JourneyAreaTitle].SetActive(true);

			_objectList[(int)ObjectType.LetsCountLabel].SetActive(true);
			
			SetOnScrollView(ObjectType.AllClearMessage);

			SetOnScrollView(ObjectType.UserInfoArea_UserName);

			SetOnScrollView(ObjectType.GoodJobAnim_GoodjobEn);
			SetOnScrollView(ObjectType.GoodJobAnim_GoodjobJp);

			SetOnScrollView(ObjectType.UserInfoArea);

			SetOnScrollView(ObjectType.JourneyAreaTitle);

			SetOnScrollView(ObjectType.LetsCountLabel);

			_enableScroll = true;
			_timer = 3.5f;
			_IsFirstUpdateChangePhase = false;
		}

		if (_timer <= 0) {
			SetNextPhase( Phase.ShowCountries );
		}
	}

	void Update_PhaseShowCountries(){
		if (_IsFirstUpdateChangePhase) {

			_IsFirstUpdateChangePhase = false;
		}

		// All countries are spawned. The last message waits until the final row's last flag
		// reaches world y 1.
		if (_countriesList.Count <= _nextCountryIndex) {
			if (_prevFlagObj.transform.position.y >= 1) { // １面で収まってしまうといけないので、もう一段足して狙ったところでフェイドアウトするように工夫
				SetNextPhase( Phase.ShowLastMessage );
			}
		} else if (_prevFlagObj == null || _prevFlagObj.transform.position.y >= -1) {
			// False means this row used up the list. The completion label then appears and scrolls
			// with the flags.
			if( CreateNextFlags() == false ){
				_objectList[(int)ObjectType.NumberOfCompleteCountriesLabel].SetActive(true);
				SetOnScrollView(ObjectType.NumberOfCompleteCountriesLabel);
			}
		}
	}

	/// <summary>
	/// Creates up to three flag sets for the next countries and places them left, centre and right.
	/// It returns whether any countries remain. For example, with 10 countries the rows hold 3, 3,
	/// 3 and 1 flags. The last row fills only slot 0 and leaves the other slots null, and later
	/// steps skip them. _prevFlagObj ends as the row's last flag.
	/// </summary>
	bool CreateNextFlags(){
		Vector3[] posTbl = new Vector3[]{ 
			new Vector3( -350, -700, -200 ),
			new Vector3( 0, -700, -200 ),
			new Vector3( 350, -700, -200 ), };
		_prevFlagObj = null;

		Transform[] trsfArray = new Transform[posTbl.Length];

		for (int i = 0; i < posTbl.Length; ++i) {
			if (_countriesList.Count <= _nextCountryIndex) {
				break;
			}

			GameObject flagSet = ( GameObject ) Instantiate( _flagSetObj );

			if( flagSet == null ){
				break;
			}

			trsfArray[i] = flagSet.transform;
			trsfArray[i].gameObject.SetActive(false);
			// Reads the country at _nextCountryIndex, so it must run before the increment.
			setUpFlagObject( flagSet );

			_nextCountryIndex++;

			_prevFlagObj = flagSet;
		}
		
		for(int i = 0; i < posTbl.Length; ++i){
			if( trsfArray[i] == null ){
				continue;
			}

			// Scale is read before reparenting, because setting parent keeps the world pose and
			// can change localScale. With scale 0.002 the left slot lands at world (-0.7, -1.4,
			// -0.4).
			Vector3 posScale = trsfArray[i].localScale;

			trsfArray[i].parent = _scrollViewTransform;
			trsfArray[i].position = Vector3.Scale(posTbl[i], posScale);

			trsfArray[i].gameObject.SetActive(false);
		}
		StartCoroutine( DisplayInOrder( trsfArray ) );

		return _countriesList.Count > _nextCountryIndex;
	}

	/// <summary>
	/// Shows the row's flags left to right, 0.15 seconds apart. Only activation starts each flag's
	/// Start and Update.
	/// </summary>
	IEnumerator DisplayInOrder(Transform[] trsfArray){
		foreach (Transform trsf in trsfArray) {
			if( trsf == null ){
				continue;
			}
			trsf.gameObject.SetActive (true);
			
			yield return new WaitForSeconds(0.15f);
		}
	}

	void setUpFlagObject( GameObject flagObj ){
		Country country = _countriesList[ _nextCountryIndex ];

		Transform flagSprite = flagObj.transform.Find ("FlagSpriteMini");
		// The texture is applied only when the mini sprite child exists and is active itself.
		if (flagSprite != null && flagSprite.gameObject.activeSelf) {
			flagSprite.renderer.material.mainTexture = _flagTextures [_nextCountryIndex];
		}
		
		UILabel countryNameLabel = flagObj.transform.Find ("CountryNameLabel").GetComponent<UILabel> ();
		countryNameLabel.text = country.countryName;

		// フラグオブジェクトにデリゲートを渡す
		EDFlagObject edflagObject = flagObj.GetComponent<EDFlagObject> ();
		edflagObject.country = country;
		// The callback raises _countOfShowFlags when the flag first updates.
		edflagObject.delegateWillAppeare = FlagWillAppeare;
	}

	void FlagWillAppeare(EDFlagObject edFlagObject){
		_countOfShowFlags++;
	}

	void Update_PhaseShowLastMessage(){
		GameObject lastMessage = _objectList [(int)ObjectType.LastMessage];

		if (_IsFirstUpdateChangePhase) {
			lastMessage.SetActive(true);
			SetOnScrollView(ObjectType.LastMessage);

			// Makes UpdatePanelAlpha fade the counter panel out.
			this._isPanelAlphaFadeOut = true;

			_IsFirstUpdateChangePhase = false;
		}

		// Scrolling stops once the last message reaches world y 0. Its y is snapped to exactly 0
		// so it rests there.
		if (_enableScroll) {
			//＜実装メモ＞
			//エンディング最後のメッセージが元の位置に戻ちゃう不具合が起きていたので、
			//水平方向と垂直方向のスクリーンが一定のところまで行ってたら、スクロールをストップするようにしました。
			
			if (lastMessage.transform.position.y >= 0) {
				_enableScroll = false;
				
				Vector3 globalPos = lastMessage.transform.position;
				globalPos.y = 0;
				
				lastMessage.transform.position = globalPos;
			}
		}
	}

	/// <summary>
	/// Alpha stays 0 until a flag appears, then rises to 1 over 0.3 seconds. After the fade-out
	/// flag is set it falls back to 0. At 60 fps each frame moves alpha by about 0.056, roughly 18
	/// frames.
	/// </summary>
	void UpdatePanelAlpha(){
		GameObject cntOfCntriesPanel = _objectList [(int)ObjectType.CountOfCountriesPanel];

		UIPanel uiPanel = cntOfCntriesPanel.GetComponent<UIPanel> ();

		if (_countOfShowFlags <= 0) {
			_panelAlphaCountOfShowFlags = 0;
		} else if (!_isPanelAlphaFadeOut) {
			float TIME = 0.3f;
			
			float alpha = _panelAlphaCountOfShowFlags;
			if( alpha < 1 ){
				alpha += Time.deltaTime / TIME;
				if( alpha > 1 ){
					alpha = 1;
				}
			}
			
			_panelAlphaCountOfShowFlags = alpha;
		}else{
			float TIME = 0.3f;

			float alpha = _panelAlphaCountOfShowFlags;
			if( alpha > 0 ){
				alpha -= Time.deltaTime / TIME;
				if( alpha < 0 ){
					alpha = 0;
				}
			}
			
			_panelAlphaCountOfShowFlags = alpha;
		}

		uiPanel.alpha = _panelAlphaCountOfShowFlags;

		GameObject cntLabel = _objectList [(int)ObjectType.CountOfCountriesLabel];
		
		UILabel uiLabel = cntLabel.GetComponent<UILabel>();

		bool isJapanese = SharedSettings.common.language == SystemLanguage.Japanese;
		// The count text is rebuilt every frame. For English, argument 1 is the suffix: "y" for a
		// count of 1, "ies" for 2 or more.
		string format = Localization.instance.Get("ED_COUNT_OF_TAP");
		if (isJapanese) {
			uiLabel.text = string.Format( string.Format( format, _countOfShowFlags ) );
		} else {
			uiLabel.text = string.Format( string.Format( format, _countOfShowFlags, _countOfShowFlags > 1 ? "ies" : "y" )); // 英語の場合は複数形 y と ies と言う表記になるので、そのルールにくわえる。
		}
	}

	void BackToTitileButtonOnClick( backToTitle backToTitle ){
		// Only the first click starts the fade, because _fadeAudio stays set afterwards.
		if (_fadeAudio != null) {
			return;
		}
		
		_fadeAudio = FadeAudioSource.GetThisComponent (this.gameObject);
		_fadeAudio.StartFade (GetComponent<AudioSource> (), FadeAudioSource.FadeType.Out, 0.5f);
	}

	void SetNextPhase( Phase phase ){
		if (!_IsFirstUpdateChangePhase) {
			_IsFirstUpdateChangePhase = true;
		}

		this._phase = phase;
	}

	void Scrolling(){
		if (!_enableScroll) {
			return;
		}

		Vector3 globalPos = _scrollViewTransform.position;
		// Moves the scroll view up by 0.5 world units per second.
		globalPos.y += Time.deltaTime * 0.5f;
		_scrollViewTransform.position = globalPos;
	}

	void SetOnScrollView( ObjectType objType ){
		GameObject obj = _objectList [(int)objType];
		obj.transform.parent = _scrollViewTransform;
	}
}
