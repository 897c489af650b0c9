/*
 * Runs one area of a map puzzle: the player drags country pieces from a tray onto their places on
 * a pannable, zoomable map. Awake sets the language, the saved progress and the part to resume,
 * and Start finds and lays out the scene objects and counts the area's pieces. Update is a state
 * machine on sceneState. State 0 handles touch, pinch, drag and wheel input, and the other states
 * play the intro, placement, break, sticker and completion sequences. Tweens report back through
 * tweensEnd, which sets tweenEndFlag and finishedTweenName for waiting states to poll. Progress is
 * written to MPcurrentSetting and saved with Synchronize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;	// for List<>

public class MPmain : MonoBehaviour
{
//--------------------------------------------------------------------------------------------------
	private SceneChange _sceneChange = null;
	/// <summary>
	/// Prefab paths are indexed by (int)areaMode, so their order must match CountryArea's
	/// numbering. The same holds for the rows of clearFlags and areaClearFlags and for the first
	/// five camera starts in _targetDefaultTransform.
	/// </summary>
	String[] mapPieceObjectPath = {	"MAP/PiecesAsia",
									"MAP/PiecesEurope",
									"MAP/PiecesAfrica",
									"MAP/PiecesAmerica",
									"MAP/PiecesOceania"
									};
	/// <summary>
	/// True at the start of each gesture. The first frame of a touch or pinch only records a
	/// starting point (the hit test, the drag offset or the finger distance) and moves nothing.
	/// </summary>
	private bool firstTime = true;
	private Transform[] _targetDefaultTransform;
	private Transform _defaultCameraTop;
	private Transform _africaCameraTop;
	private Transform _americaCameraTop;
	private Transform _asiaCameraTop;
	private Transform _europeCameraTop;
	private Transform _oceaniaCameraTop;
	private Transform _zoomInLimit;
	private Transform _zoomOutLimit;
	/// <summary>
	/// Zoom target used when a piece is grabbed. setWorldPiece sets x and y to the matching map
	/// piece's position, and Start sets z to -624 before state 0 divides it by the piece's drag
	/// scale.
	/// </summary>
	private Vector3 _targetPos= Vector3.zero;
	private Vector3 targetPos= Vector3.zero;			// マップカメラのターゲット
	private Vector3 _defaultTargetPos= Vector3.zero;	// マップカメラのデフォルトターゲット
	// Range
	private Vector3 zoomInLimitPos = Vector3.zero;		// ズームインのリミット
	private Vector3 zoomOutLimitPos = Vector3.zero;		// ズームアウトのリミット
	private Vector3 nowPos = Vector3.zero;				// マップカメラの現在位置
	private Vector3 targetPiecePos = Vector3.zero;
	private Vector3 pieceMoveLength = Vector3.zero;		// タッチからの奥行きを考慮したピースの動き
	private Vector3 nowPiecePos = Vector3.zero;			// ピースの現在位置
	private Vector3 defaultPiecePos = Vector3.zero;		// piece default position
	private GameObject _mainCameraObject;
	private GameObject _2DCameraObject = null;
	private Camera _2DCamera = null;
	// =================================================================================================
	private MeshRenderer[] MR = null;
    private GameObject _countryInfoDialog = null;
    private GameObject _countryNameBase = null;
    private GameObject _countryNameObject = null;
    private GameObject _countryFullNameObject = null;
    private GameObject _countryFlagImageObject = null;
    private GameObject _mapPieceBaseObject = null;
    private GameObject _backButtonObject = null;
    private GameObject _mapBaseObject = null;
    private GameObject transparentSea = null;
    private CountryArea areaMode;
    private int areaPart;
	private Vector3 WorldMapSize = Vector3.zero;	// マップ面のメッシュサイズ(1メートル=100センチ)
	private int countryId = 0;			// パズルにされている国のid
	private GameObject piecesParentObject = null;
	private GameObject mapPieceObject = null;
	private GameObject pieceObject = null;		// パズルのピースにされている国のゲームオブジェクト
	/// <summary>
	/// Index 1 is the piece's resting scale in the tray and index 2 its scale while dragged. Both
	/// are set per piece in setWorldPiece, and index 2 is rewritten when the zoom depth is clamped.
	/// </summary>
	private float[] pieceObjectScale;			// パズルピースのサイズ配列
	private GameObject _fixedObject = null;		// マップ体との位置を固定させるためのパネル
	private Vector3 springVelocity = Vector3.zero;		// 慣性の為の力をベクトル化して格納
	private Vector3 pieceObjectSize = Vector3.zero;		// パズルピースの現在アクティブなピースの大きさ
	private GameObject _pieceObjectSrc = null;	// パズルのピースを初期化する際の参照ソースとなる国のピースのゲームオブジェクト
	private GameObject _flagObj= null;			// 国旗を飾るオブジェクト
	private GameObject _piecesTweensObj = null;
	/// <summary>
	/// Two tweens added to the current piece: index 0 moves it to its slot and index 1 returns it
	/// to the tray.
	/// </summary>
	private TweenPosition[] piecesTweens;
	private GameObject _textSrcObj = null;
	private GameObject _pieceCountryName = null;
	private Vector2 holdPointGap = Vector2.zero;	// ピースのドラッグ時に指で掴んでいるポイント（ピース画像のアンカーからの差分）
	private int medalGetCount = 0;
	private float mse_scroll = 0.0f;
	private float recentDistance = 0.0f;
	private bool swipeFlag = false;
	private RaycastHit myhit;
	private Ray ray;
	private Vector2 vec = Vector2.zero;
	private Vector3 vecM = Vector3.zero;
	private int clickType = 0;
	private Vector3 offset = Vector3.zero;				// カメラ移動の始点からの偏り値
	private string selectedGameObjectName = string.Empty;
	private string _pieceBaseName = string.Empty;
	private string _backButtonName = string.Empty;
	private Vector2 positionRelease;
	private Vector3 vectorVelocity = Vector3.zero;
	private float friction = 0.9f;
	private bool scrollSlip = false;
	private Vector2 moveLength = Vector2.zero;
	private float movingTime = 0.0f;
	/// <summary>
	/// movingTimeStack and positionStack form a 16-slot ring buffer of drag samples. On release,
	/// the slot after posStackCounter holds the oldest sample, so the fling velocity covers roughly
	/// the last fifteen frames.
	/// </summary>
	private float[] movingTimeStack;
	private Vector2[] positionStack;
	private int posStackCounter = 0;
	private int touchMode = 0;				// マルチタッチのモード
	private Vector2 touch0 = Vector2.zero;	// タッチ位置0初期化
	private Vector2 touch1 = Vector2.zero;	// タッチ位置1初期化
	private Vector2 touchCenterPos = Vector2.zero;	// 二本指の中心点座標
	private Vector3 fontSizePushed = Vector3.zero;
	private GameObject _sceneManageObject = null;
    private GameObject startBoard = null;
    private GameObject completeBoard = null;
    private GameObject teaBreakDialog = null;
    private GameObject chizukoChar = null;
    private GameObject chizukoSerifBalloon = null;
    private GameObject infoTextLabel = null;
    private GameObject remainNumTextLabel = null;
    private GameObject _dialogYesBtn = null;
    private GameObject _dialogNoBtn = null;
    private UserSettings.MapPuzzle MPcurrentSetting;
    /// <summary>
    /// Current step of the Update state machine; tween callbacks and the dialog buttons also
    /// advance it.
    /// </summary>
    private int sceneState;
    /// <summary>
    /// Half the dragged piece's width and height. A drop snaps when the piece's local x and y both
    /// lie within these distances of the parent's origin.
    /// </summary>
    private Vector2 snapArea = Vector2.zero;
    private string[] shuffledCountryCodes;
    private string[] pieceCountryCodes;
    /// <summary>
    /// Set by tweensEnd and cleared by each tween helper when it starts a tween, so a poll only
    /// reacts to a completion that comes after the latest tween start.
    /// </summary>
    private bool tweenEndFlag = false;
    private String finishedTweenName = string.Empty;
    private GameObject FC = null;
    private bool backFlag = false;
    private float timeMarkerA = 0.0f;
    private float timeMarkerB = 0.0f;
    private float timeLags = 0.0f;
    /// <summary>
    /// Counts blink steps in state 2; its low bit picks the colour from blinkColor.
    /// </summary>
    private int colorChangeCounter;
    private Color[] blinkColor;
    private Color clearColor;
    private float alphaCounter = 0.0f;
    private String Lang = "JP";
    private string nowCountryCode;
    /// <summary>
    /// Index of the next entry in shuffledCountryCodes for the current part; the part ends when it
    /// reaches partCountLimit.
    /// </summary>
    private int puzzlePieceCounter = 0;
	List<Country> countryList;
    private int listCountMax;
    /// <summary>
    /// Number of pieces in the part being played. initPuzzleMode leaves it at the last part's count
    /// until initPlayPart sets it.
    /// </summary>
    private int partCountLimit;
	/// <summary>
	/// Total pieces over all four parts of the area, summed in initPuzzleMode; the area ends when
	/// areaTotalCount reaches it.
	/// </summary>
	private int areaMedalMax;
	/// <summary>
	/// Pieces dealt so far in the area, including earlier parts counted by initClearedPart.
	/// </summary>
	private int areaTotalCount;
	private float halfScreenWidth;
	/// <summary>
	/// Number of letter slots in the ring around the tray piece: 32 for English and 16 otherwise.
	/// </summary>
	private int countryNameLengthLimit;
    private bool stickerFlag = false;
    /// <summary>
    /// Blocks repeated Yes/No presses until the dialog sequence clears it in state 25 or 45.
    /// </summary>
    private bool decided = false;
    private GameObject gameBGMObject = null;
    private float bgmVol;
    private float defaultBgmVol;
    /// <summary>
    /// Fraction of defaultBgmVol that the music fades down to while a country is shown.
    /// </summary>
    private float vMinThreshold;
    private float fadeRatio;
    private bool fadeFlag = false;
    /// <summary>
    /// Lets state 4 start the country name voice once per placed piece.
    /// </summary>
    private bool voiceOK = false;

    //デバッグ
    private Vector3 debugVector3;
    private Vector3[] verticesDbg;
    private Transform dbgTransform;
//--------------------------------------------------------------------------------------------------
	void Awake ()
	{
		// Lang must be set before SetLanguage below and before initObjectSetting builds
		// language-specific resource paths in Start.
		getCommonInfo();						// Languageの取得
		getUserInfo();							// User's Settings
		bool status = CountriesInfo.SharedInstance.SetLanguage(Lang);
		if(!status){
			DebugUtil.Log("LoadCountryInfo : load status " + status);
		}

//--------------------------------------------------------------------------------------------------
		areaMode = MPContext.area;
		// The part to play is one more than the number of cleared parts in the area. For example,
		// parts 1 and 2 accomplished gives part 3, and all four accomplished gives 5.
		int part = 1;
		for (int i = 0; i < 4; i++) {
			if(MPcurrentSetting.CategoryProgressStatus(clearFlags[(int)areaMode, i]) == UserSettings.MapPuzzle.ProgressStatus.Accomplished){
				part++;
			}
		}
		areaPart = part;
	}

	/// <summary>
	/// Per-part clear flags, with one row per area in CountryArea order and one column per part 1
	/// to 4. Column areaPart-1 is marked when a part ends, and progressReset clears all four.
	/// </summary>
	private  UserSettings.MapPuzzle.ProgressCategory[,] clearFlags = new UserSettings.MapPuzzle.ProgressCategory[,]{
		{UserSettings.MapPuzzle.ProgressCategory.ASIA_CFP1, UserSettings.MapPuzzle.ProgressCategory.ASIA_CFP2, UserSettings.MapPuzzle.ProgressCategory.ASIA_CFP3, UserSettings.MapPuzzle.ProgressCategory.ASIA_CFP4},
		{UserSettings.MapPuzzle.ProgressCategory.EUROPE_CFP1, UserSettings.MapPuzzle.ProgressCategory.EUROPE_CFP2, UserSettings.MapPuzzle.ProgressCategory.EUROPE_CFP3, UserSettings.MapPuzzle.ProgressCategory.EUROPE_CFP4},
		{UserSettings.MapPuzzle.ProgressCategory.AFRICA_CFP1, UserSettings.MapPuzzle.ProgressCategory.AFRICA_CFP2, UserSettings.MapPuzzle.ProgressCategory.AFRICA_CFP3, UserSettings.MapPuzzle.ProgressCategory.AFRICA_CFP4},
		{UserSettings.MapPuzzle.ProgressCategory.AMERICA_CFP1, UserSettings.MapPuzzle.ProgressCategory.AMERICA_CFP2, UserSettings.MapPuzzle.ProgressCategory.AMERICA_CFP3, UserSettings.MapPuzzle.ProgressCategory.AMERICA_CFP4},
		{UserSettings.MapPuzzle.ProgressCategory.OCEANIA_CFP1, UserSettings.MapPuzzle.ProgressCategory.OCEANIA_CFP2, UserSettings.MapPuzzle.ProgressCategory.OCEANIA_CFP3, UserSettings.MapPuzzle.ProgressCategory.OCEANIA_CFP4}
	};

	/// <summary>
	/// Whole-area clear flags in the same area order, checked and set in state 52 when an area is
	/// finished.
	/// </summary>
	private UserSettings.MapPuzzle.ProgressCategory[] areaClearFlags = new UserSettings.MapPuzzle.ProgressCategory[]{
		UserSettings.MapPuzzle.ProgressCategory.ALL_ASIA,
		UserSettings.MapPuzzle.ProgressCategory.ALL_EUROPE,
		UserSettings.MapPuzzle.ProgressCategory.ALL_AFRICA,
		UserSettings.MapPuzzle.ProgressCategory.ALL_AMERICA,
		UserSettings.MapPuzzle.ProgressCategory.ALL_OCEANIA
	};


	// Use this for initialization
	void Start ()
	{
//--------------------------------------------------------------------------------------------------
		initObjectSetting();						// メインのオブジェクトのみ取得

		// Resting tray position of a piece, 190 units in from halfScreenWidth. It needs
		// halfScreenWidth from initObjectSetting and matches the return tween's target set in
		// setWorldPiece.
		defaultPiecePos = new Vector3(halfScreenWidth-190,-300,-10);
		// Base depth for zooming to a grabbed piece; state 0 divides it by the drag scale and
		// clamps it.
		_targetPos.z = -624f;
		areaTotalCount = 0;
		sceneState = 0;
		nowPiecePos = defaultPiecePos;
		nowPos = _defaultCameraTop.position;
		zoomOutLimitPos = _zoomOutLimit.position;
		zoomInLimitPos = _zoomInLimit.position;
		// WorldMapSize bounds panning: x stays within 0 to WorldMapSize.x and y within
		// WorldMapSize.y to 0.
		WorldMapSize = MapCommonControls.GetMeshSize(_mapBaseObject);
        // Must run after the limits and WorldMapSize are read, because it also sets sceneState to
        // 20, which starts the intro tween.
        initPuzzleMode(areaMode, areaPart);			// パズルの初期化
        // Starting reference for the timers in states 2 and 31, which measure real time from
        // timeMarkerA.
        timeMarkerA = Time.realtimeSinceStartup;
	}

    // Update is called once per frame
    void Update()
    {
		// nowPos is refreshed from the camera every frame, so input does not undo a camera move
		// made by a tween.
		nowPos = _mainCameraObject.transform.position;
		// 0 takes input, 1 to 14 play one placed piece, 20 to 34
		// start a part, 40 to 45 run the break between parts, 50 to 53 finish the area.
		switch(sceneState){
			case 0:
				// A second finger ends any single-touch action first: a dragged piece is dropped
				// and clickType is set to 3.
				if(Input.touchCount >= 2){
					if(touchMode == 1){
						firstTime = true;
						if(clickType == 1){
							pieceDrop();
						}
						clickType = 3;
					}
					touchMode = 2;
					scrollSlip = false;
					touch0 = Input.GetTouch(0).position;
					touch1 = Input.GetTouch(1).position;
					float dist = Vector2.Distance(touch0, touch1);
					touchCenterPos = (touch0 + touch1) / 2;
					touchCenterPos = _mainCameraObject.camera.ScreenToWorldPoint(new Vector3(touchCenterPos.x,touchCenterPos.y,nowPos.z));
					float changeX = touchCenterPos.x - nowPos.x;
					float changeY = touchCenterPos.y - nowPos.y;
					float currentCamPosZ = nowPos.z;
					if(firstTime){
						recentDistance = 0f;
						firstTime = false;
					}else{
						// Zoom follows the change in finger spacing at one unit of depth per
						// pixel, clamped between the two limits. zoomInLimitPos.z is the larger of
						// the two values.
						nowPos.z += (dist - recentDistance) * 1f;
						nowPos.z = (nowPos.z >= zoomInLimitPos.z)? zoomInLimitPos.z : (nowPos.z <= zoomOutLimitPos.z)? zoomOutLimitPos.z : nowPos.z;
						// The camera's x and y offset from the touch centre is scaled by old depth
						// over new depth. For example, an offset of 100 at z -600 becomes 200 when
						// z reaches -300.
						nowPos.x = touchCenterPos.x - changeX * currentCamPosZ / nowPos.z;
						nowPos.y = touchCenterPos.y - changeY * currentCamPosZ / nowPos.z;
						_mainCameraObject.transform.position = nowPos;
					}
					recentDistance = dist;
				}else if(Input.touchCount == 1){
					// Going from two fingers back to one restarts single-touch handling with a
					// fresh hit test.
					if(touchMode == 2){
						_mainCameraObject.transform.position = nowPos;
						touchMode = 0;//0=normalMode 1=single 2=multi
						firstTime = true;
					}
					touchMode = 1;
					vec = Input.GetTouch(0).position;
					vecM = _mainCameraObject.camera.ScreenToWorldPoint(new Vector3(vec.x,vec.y,nowPos.z));
					if(firstTime){
						firstTime = false;
						clickType = 0;	// 0 = none, 1 = piece, 2 = other
						// The hit test uses the 2D camera. The tray piece base gives 1, the back
						// button gives 2 and no hit gives 3; any other collider leaves 0, which
						// does nothing.
						ray = _2DCamera.ScreenPointToRay(vec);
						if(Physics.Raycast(ray, out myhit)){
							selectedGameObjectName = myhit.collider.gameObject.name;
							if(selectedGameObjectName == _pieceBaseName){
								clickType = 1;
							}
							if(selectedGameObjectName == _backButtonName){
								clickType = 2;
							}
						}else{
							selectedGameObjectName = string.Empty;
							clickType = 3;
						}
						switch(clickType){
							case 1:
								Vector3 grabObjectPos2D = _2DCamera.ScreenToWorldPoint(vec);
								// holdPointGap stores where the finger grabbed relative to the
								// piece base, with a fixed shift of 2000, -2000 added to the touch
								// point first. The drag subtracts it so the piece keeps that grip.
								grabObjectPos2D += new Vector3(2000f, -2000f, 0f);
								Vector2 PP = _mapPieceBaseObject.transform.localPosition;
								holdPointGap = (Vector2)grabObjectPos2D - PP;
								targetPos = _targetPos;
								// The zoom depth is -624 divided by the dragged scale, kept within
								// -1000 to -100, and the scale is recomputed when the depth is
								// clamped. For example, scale 2 gives -312, while scale 10 gives
								// -62.4, which is clamped to -100 and makes the scale 6.24.
								targetPos.z = _targetPos.z / pieceObjectScale[2];
								if(targetPos.z > -100){
									targetPos.z = -100f;
									pieceObjectScale[2] = _targetPos.z / -100;
								}
								if(targetPos.z < -1000){
									targetPos.z = -1000f;
									pieceObjectScale[2] = _targetPos.z / -1000;
								}
								pieceObject.transform.localScale = new Vector3(pieceObjectScale[2], pieceObjectScale[2], 1f);
								// The camera flies to the map piece over 2 seconds while the
								// player drags.
								setTweenPosition(_mainCameraObject, 2, targetPos);
								_mapPieceBaseObject.audio.Play();
								break;

							case 2:
								break;

							case 3:
								// The offset is chosen so that the first drag frame leaves the
								// camera in place: with vecM unchanged, vecM + offset - nowPos
								// equals nowPos.
								offset.x = nowPos.x * 2 - vecM.x;
								offset.y = nowPos.y * 2 - vecM.y;
								movingTime = 0f;
								// Every history slot is filled with the start position and time
								// zero, so a release within sixteen frames measures from the drag
								// start.
								for (int i = 0; i < 16; i++) {
									positionStack[i] = nowPos;
									movingTimeStack[i] = movingTime;
								}

								swipeFlag = true;
								break;

							default:
								break;
						}
						scrollSlip = false;
						vectorVelocity = Vector3.zero;
					}else{
						switch(clickType){
							case 1:
								// The piece follows the finger in 2D world space, minus the grip
								// offset, at depth -10. nowPiecePos keeps its local position for
								// pieceDrop and state 7.
								Vector3 grabObjectPos2D = _2DCamera.ScreenToWorldPoint(vec) - (Vector3)holdPointGap;
								grabObjectPos2D.z = -10;
								pieceObject.transform.position = grabObjectPos2D;
								nowPiecePos.x = pieceObject.transform.localPosition.x;
								nowPiecePos.y = pieceObject.transform.localPosition.y;
								break;

							case 2:
								break;

							case 3:
								// Each frame the camera position is derived from the finger's
								// world point, the start offset and the current position. It is
								// then clamped to the map, with x in 0 to WorldMapSize.x and y in
								// WorldMapSize.y to 0, so the map lies in negative y.
								nowPos.x = vecM.x + offset.x - nowPos.x;
								nowPos.x = (nowPos.x >= WorldMapSize.x)? WorldMapSize.x : (nowPos.x <= 0)? 0 : nowPos.x;
								nowPos.y = vecM.y + offset.y - nowPos.y;
								nowPos.y = (nowPos.y >= 0)? 0 : (nowPos.y <= WorldMapSize.y)? WorldMapSize.y : nowPos.y;
								_mainCameraObject.transform.position = nowPos;
								movingTime += Time.deltaTime;
								posStackCounter += 1;
								if (posStackCounter >= 16) posStackCounter = 0;
								movingTimeStack[posStackCounter] = movingTime;
								positionStack[posStackCounter] = nowPos;
								break;

							default:
								break;
						}
					}
				}
				// Releasing a single finger drops a held piece or, after a pan, starts a fling.
				if(Input.touchCount == 0 & touchMode == 1){
					firstTime = true;
					switch(clickType){
						case 1:
							pieceDrop();
							break;

						case 2:
							break;

						case 3:
							if(swipeFlag){
								// Advancing the counter lands on the oldest sample in the ring,
								// and velocity is the distance moved since then over the time
								// since then. For example, 240 units in 0.2 s gives 1200 per
								// second, doubled when zoomOutLimitPos.z is twice nowPos.z.
								posStackCounter += 1;
								if (posStackCounter >= 16) posStackCounter = 0;
								Vector2 posOld = positionStack[posStackCounter];
								float timeOld = movingTimeStack[posStackCounter];
								movingTime -= timeOld;
								moveLength = (Vector2)nowPos - posOld;
								// A zero time or zero movement leaves scrollSlip off, so a tap
								// causes no division by zero.
								if (movingTime != 0f && moveLength != Vector2.zero) {
									vectorVelocity = moveLength / movingTime;
									vectorVelocity = vectorVelocity * (zoomOutLimitPos.z / nowPos.z);
									scrollSlip = true;
									posStackCounter = 0;
								}
								swipeFlag = false;
							}
							break;

						default:
							break;
					}
					selectedGameObjectName = string.Empty;
					touchMode = 0;
				}
				// Lifting both pinch fingers only ends the gesture; no fling follows a pinch.
				if(Input.touchCount == 0 & touchMode == 2){
					_mainCameraObject.transform.position = nowPos;
					touchMode = 0;//0=normalMode 1=single 2=multi
					firstTime = true;
				}
//==============================================================================================
				mse_scroll = Input.GetAxis("Mouse ScrollWheel");
				if(mse_scroll != 0){
					nowPos.z = nowPos.z + 50 * mse_scroll;
					nowPos.z = (nowPos.z >= zoomInLimitPos.z)? zoomInLimitPos.z : (nowPos.z <= zoomOutLimitPos.z)? zoomOutLimitPos.z : nowPos.z;
					_mainCameraObject.transform.position = nowPos;
				}

				break;

			case 1://ピースが収まった状態
				// Waits for the snap tween on the piece, whose object is named selectedPuzzlePiece
				// in setWorldPiece.
				if(tweenEndFlag & (finishedTweenName == "selectedPuzzlePiece")){
					removeWorldPiece();
					colorChangeCounter = 0;
					sceneState++;
				}

				break;

			case 2:
				// Makes four colour changes at least 0.1 s apart, alternating blinkColor 0, 1, 0,
				// 1, so the map piece ends in blinkColor[1]. The first change can come at once
				// because timeMarkerA is older.
				if(colorChangeCounter <= 3){
					timeMarkerB = Time.realtimeSinceStartup;
					timeLags = timeMarkerB - timeMarkerA;
					if(timeLags >= 0.1f){
						timeMarkerA = Time.realtimeSinceStartup;
						int colorID = colorChangeCounter & 0x01;
						setMapPieceColor(nowCountryCode, blinkColor[colorID]);
						colorChangeCounter++;
					}
				}else{
					sceneState++;
				}
				break;

			case 3:
				//countryInfoDialog
				_countryInfoDialog.GetComponent<UIPanel>().alpha = 0f;
	            MapCommonControls.setSplineAlpha(_countryNameBase, 0f);
	            _countryInfoDialog.transform.localScale = new Vector3(1f, 1f, 1f);
				
				// Starts the music fade-down: fadeRatio -1 lowers the volume by 1 per second to
				// 20% of its current level. For example, from 1.0 it reaches 0.2 after 0.8 s.
				defaultBgmVol = gameBGMObject.audio.volume;
				bgmVol = defaultBgmVol;
				fadeRatio = -1.0f;
				vMinThreshold = 0.2f;
				fadeFlag = true;
				voiceOK = true;
				sceneState++;
				break;

			case 4:	// fade in ... musk the voice of a worldMap's pieces.
				// The info dialog fades in at 1.5 alpha per second, about 0.67 s in all.
				// timeMarkerA is reset on every fade frame, so the 2 s hold counts from the end of
				// the fade, when the voice starts.
				if(alphaCounter <= 1.0f){
					alphaCounter += 1.5f * Time.deltaTime;
					_countryInfoDialog.GetComponent<UIPanel>().alpha = alphaCounter;
					MapCommonControls.setSplineAlpha(_countryNameBase, alphaCounter);
					timeMarkerA = Time.realtimeSinceStartup;
				}else{
					if(voiceOK){
						pieceObject.audio.Play();
						voiceOK = false;
					}
					timeMarkerB = Time.realtimeSinceStartup;
					timeLags = timeMarkerB - timeMarkerA;
					if(timeLags >= 2.0f){
						sceneState++;
					}
				}
				break;

			case 5:	// fade out_
				// Once the voice has finished, the music fades back up to defaultBgmVol. Meanwhile
				// the dialog fades out, and alphaCounter ends clamped at 0.
				if(!pieceObject.audio.isPlaying){
					fadeRatio = 1.0f;
					fadeFlag = true;
				}
				if(alphaCounter >= 0f){
					alphaCounter -= 1.5f * Time.deltaTime;
				}else{
					alphaCounter = 0f;
					sceneState++;
				}
				_countryInfoDialog.GetComponent<UIPanel>().alpha = alphaCounter;
				MapCommonControls.setSplineAlpha(_countryNameBase, alphaCounter);
				break;

			case 6:		// image brush
				sceneState++;
				break;

			case 7:		// animation of Medal
				// Awards the medal for this piece and moves the cursor to the next one;
				// medalGetCount starts from the value returned by ClearMedalAction.InitMedals.
				ClearMedalAction.setGoodMedal(medalGetCount);
				medalGetCount++;

                ClearMedalAction.setMedalCursor(medalGetCount);

				pieceObject.transform.localPosition = nowPiecePos;
				// Destroys the piece clone and the flag atlas object, and recolours the map piece
				// with clearColor. A country still missing from the sticker collection takes the
				// sticker detour (states 9 to 14) before returning to 8.
				Destroy(pieceObject);
				Destroy(_flagObj);
				nowPiecePos = defaultPiecePos;
				setMapPieceColor(nowCountryCode, clearColor);
				sceneState = stickerFlag? 9 : 8;
				break;

			case 8:		// check for number of remaining pieces
            	// After the last piece of a part there are two paths. If every piece in the area
            	// has been dealt, the area ends at 50; otherwise the part's flag is saved and the
            	// break at 40 offers the next part.
            	if(puzzlePieceCounter>=partCountLimit){
					alphaCounter = 0f;
					if(areaTotalCount >= areaMedalMax){
						_backButtonObject.SetActive(false);
						sceneState = 50;
					}else{
						MPcurrentSetting.ChangeCategoryProgress(clearFlags[(int)areaMode, areaPart-1], UserSettings.MapPuzzle.ProgressStatus.Accomplished);
						SharedSettings.currentUser.Synchronize();
						sceneState = 40;//ショートカットのため、パート名表示を40ステートに残す。
					}
				}else{
					// Pieces remain in this part, so state 34 deals the next one.
					sceneState = 34;
				}
				
				break;

			case 9:		// deactive mainCamera
				// The 2D camera is hidden while the sticker scene runs and restored in state 12.
				_2DCameraObject.SetActive(false);
            	sceneState++;
				break;

			case 10:		// fadeOut
				// Screen fades step 0.025 per frame rather than per second, so reaching 0.6 takes
				// about 25 frames whatever the frame time.
				if(alphaCounter <= 0.6f){
					alphaCounter += 0.025f;
					setScreenFader(alphaCounter);
				}else{
					sceneState++;
				}
				break;

			case 11:		// launch event
				// The sticker is recorded and saved before the additive scene load. SCContext
				// carries the country code and launch mode, and state 12 waits for
				// SCContext.eventEnded.
				SharedSettings.currentUser.sticker.AddCountryIdToStickers(countryId);
				SharedSettings.currentUser.Synchronize();
				SCContext.nowCountryCode = nowCountryCode;
				SCContext.launch = SCContext.startingMode.getEvent;

				Application.LoadLevelAdditiveAsync ("SuiteCase");
				sceneState++;
				break;


			case 12:		// processing like interbal thread
				if(SCContext.eventEnded){
					// The flag is cleared here so that the next sticker event waits again.
					SCContext.eventEnded = false;
					_2DCameraObject.SetActive(true);
					sceneState++;
				}
				break;

			case 13:		// fadeIn
				if(alphaCounter > 0f){
					alphaCounter -= 0.025f;
					setScreenFader(alphaCounter);
				}else{
					sceneState++;
				}
				break;

			case 14:		// destroy sticker obj
				// Removes the object named StickerAsset and returns to the remaining-pieces check.
				Destroy(GameObject.Find ("StickerAsset"));		// by sticker event
				sceneState = 8;
				break;

			case 20:
				// Waits for the camera's tween to finish, then sets nowPos to the area's start.
				if(tweenEndFlag & (finishedTweenName == "Main Camera")){
					nowPos = _defaultTargetPos;
					sceneState++;
				}
				break;

			case 21:
				// Part 1 goes straight to the start board. A later part dims the screen and asks
				// in a dialog whether to continue.
				if(areaPart != 1){
					if(alphaCounter <= 0.6f){
						alphaCounter += 0.025f;
						setScreenFader(alphaCounter);
					}else{
						sceneState++;
					}
				}else{
					// Plays the start board's tween at index 0, deals a fresh part and waits for
					// the board in state 30.
					setDefaultTweenPosition(startBoard, 0);
					startBoard.audio.PlayDelayed(0.25f);
					initPlayPart();
					sceneState = 30;
				}
				break;

			case 22:
				// Points the No button at pressNoButton, which restarts the area at part 1. State
				// 23 then idles until a button handler advances it.
				string teaBreakTxt = Localization.instance.Get("MP_ContinueTxt");
				infoTextLabel.GetComponent<UILabel>().text = teaBreakTxt;

				remainNumTextLabel.GetComponent<UILabel>().text = string.Empty;
    	        chizukoChar.SetActive(false);
    	        chizukoSerifBalloon.SetActive(false);
    	        _dialogNoBtn.GetComponent<UIButtonMessage>().target   = _sceneManageObject;
    	        _dialogNoBtn.GetComponent<UIButtonMessage>().functionName = "pressNoButton";
            	setTweenPosition(teaBreakDialog, 0.1f, new Vector3(0, 0, -40));
				sceneState++;
            	break;

			case 23:	break;

			case 24:
            	// Slides the dialog off-screen to y 1000.
            	setTweenPosition(teaBreakDialog, 0.1f, new Vector3(0, 1000, -40));
            	sceneState++;
				break;

			case 25:
				// Fades the screen back and starts the first piece. decided is cleared so the
				// dialog buttons work next time.
				if(alphaCounter > 0f){
					alphaCounter -= 0.025f;
					setScreenFader(alphaCounter);
				}else{
					decided = false;
					setScreenFader(0f);		// for safe
					sceneState = 34;
				}
				break;

			case 30:
				if(tweenEndFlag & (finishedTweenName == "StartBoard")){
					// Holds the start board for 2 seconds of real time after its entry tween, then
					// plays its tween at index 1.
					timeMarkerA = Time.realtimeSinceStartup;
					sceneState++;
				}
				break;

			case 31:
				timeMarkerB = Time.realtimeSinceStartup;
				timeLags = timeMarkerB - timeMarkerA;
				if(timeLags >= 2.0f){
					sceneState++;
				}
				break;

			case 32:
				setDefaultTweenPosition(startBoard, 1);
				sceneState++;
				break;

			case 33:
				if(tweenEndFlag & (finishedTweenName == "StartBoard")){
					sceneState++;
				}
				break;

			case 34://ピースセット
            	// Deals the next shuffled country: builds the tray piece, sends the camera back to
            	// the area's start over 1 second and returns to input.
            	nowCountryCode = shuffledCountryCodes[puzzlePieceCounter];
            	puzzlePieceCounter++;
            	areaTotalCount++;
            	setWorldPiece(nowCountryCode);
            	targetSetAndZoom(_targetDefaultTransform[(int)areaMode]);
				sceneState = 0;
				break;

			case 40:
				// Between parts the camera goes to the area start, the screen dims to 0.6, and a
				// break dialog shows the pieces left in the area.
				targetSetAndZoom(_targetDefaultTransform[(int)areaMode]);
				sceneState++;
				break;

			case 41:
				if(alphaCounter <= 0.6f){
					alphaCounter += 0.025f;
					setScreenFader(alphaCounter);
				}else{
					sceneState++;
				}
				break;

			case 42:
				string nextBreakTxt = Localization.instance.Get("MP_TeaBreakTxt");
				string rem = Localization.instance.Get("MP_RemainNumberTxt");
				// remainNum counts the whole area; for example, 30 area pieces with 12 dealt shows
				// 18. The English font's line spacing is widened here and restored in state 44 or
				// pressBackButton.
				int remainNum = areaMedalMax - areaTotalCount;
				if(Lang == "EN"){
					infoTextLabel.GetComponent<UILabel>().font.GetComponent<UIFont>().verticalSpacing = 10;
				}
				infoTextLabel.GetComponent<UILabel>().text = nextBreakTxt;

				remainNumTextLabel.GetComponent<UILabel>().text =  string.Format(rem, remainNum);
    	        chizukoChar.SetActive(true);
    	        chizukoSerifBalloon.SetActive(true);
                // areaPart moves to the next part before the player answers, and No is rewired to
                // pressBackButton, which leaves the scene.
                areaPart++;
                _dialogNoBtn.GetComponent<UIButtonMessage>().target   = _sceneManageObject;
                _dialogNoBtn.GetComponent<UIButtonMessage>().functionName = "pressBackButton";
            	setTweenPosition(teaBreakDialog, 0.2f, new Vector3(0, 0, -40));
				sceneState++;
            	break;

			case 43:	break;

			case 44:
            	setTweenPosition(teaBreakDialog, 0.2f, new Vector3(0, 1000, -40));
				if(Lang == "EN"){
					infoTextLabel.GetComponent<UILabel>().font.GetComponent<UIFont>().verticalSpacing = 0;
            	}
            	sceneState++;
				break;

			case 45:
				// After the fade the next part is dealt; state 25 finds alpha already at 0 and
				// goes straight to 34.
				if(alphaCounter > 0f){
					alphaCounter -= 0.025f;
					setScreenFader(alphaCounter);
				}else{
					decided = false;
					setScreenFader(0f);		// for safe
					initPlayPart();
					sceneState = 25;
				}
				break;

			case 50:
				// When the area is finished, the camera returns to the area start over 2 seconds.
				// Then the part flags are cleared and the completion board plays with the FC
				// sound.
				setTweenPosition(_mainCameraObject, 2, _defaultTargetPos);
				sceneState++;
				break;

			case 51:
				if(tweenEndFlag & (finishedTweenName == "Main Camera")){
					// Resets the part flags so the area starts from part 1 next time; the
					// whole-area flag set in state 52 keeps the clear.
					progressReset();
					setDefaultTweenScale(completeBoard);
					FC.audio.Play();
					timeMarkerA = Time.realtimeSinceStartup;
					sceneState++;
				}
				break;

			case 52:
				if(!FC.audio.isPlaying){
					int clearAreaCount = 0;
					int oldClearedNum = 0;
					for(int i = 0; i < 5; i++){
						if(MPcurrentSetting.CategoryProgressStatus(areaClearFlags[i]) == UserSettings.MapPuzzle.ProgressStatus.Accomplished){
							clearAreaCount++;
						}
					}

					// A first clear of this area marks it, saves, starts the stamp event and idles
					// in 53. A repeat clear waits until 5 s after state 51 and then returns to the
					// previous scene.
					if(MPcurrentSetting.CategoryProgressStatus(areaClearFlags[((int)areaMode)]) == UserSettings.MapPuzzle.ProgressStatus.UnAccomplished){
						MPcurrentSetting.ChangeCategoryProgress(areaClearFlags[((int)areaMode)], UserSettings.MapPuzzle.ProgressStatus.Accomplished);
						SharedSettings.currentUser.Synchronize();

						for(int i = 0; i < 5; i++){
							if(MPcurrentSetting.CategoryProgressStatus(areaClearFlags[i]) == UserSettings.MapPuzzle.ProgressStatus.Accomplished){
								oldClearedNum++;
							}
						}

						Stamp.StampEventLoader.StartEvent (Stamp.GameCode.MP, areaMode);
						sceneState++;
					}else{
						timeMarkerB = Time.realtimeSinceStartup;
						timeLags = timeMarkerB - timeMarkerA;
						if(timeLags >= 5.0f){
							setBackFlag();
							sceneState++;
						}
					}
				}
				break;

			case 53:	break;
			default:	break;
        }
		// These run every frame after the state step, whatever the state: fling motion, music
		// fading, and the return to the previous scene once the back button's sound has stopped.
		if(scrollSlip){
			scrollSlipControl();
		}
		if(fadeFlag){
			bgmVolumeControl(fadeRatio);
		}
		if(backFlag & !_backButtonObject.audio.isPlaying){
			SceneChange.GetGlobalThisComponent().StartLoadLevelWithPopHistory();
			backFlag = false;
		}
    }

    /// <summary>
    /// Handler for the break dialog's No button, wired in state 42; it does nothing once a return
    /// is pending.
    /// </summary>
    void pressBackButton(GameObject go)
    {
		if(backFlag) return;
		go.audio.Play();
		if(Lang == "EN"){
			infoTextLabel.GetComponent<UILabel>().font.GetComponent<UIFont>().verticalSpacing = 0;
		}
		// The return waits in Update for the button sound; sceneState++ first moves the dialog out
		// (43 to 44).
		backFlag = true;	// ここでは効かない
		sceneState++;		// まず、assetをtweenOutさせる
	}
//--------------------------------------------------------------------------------------------------
	void progressReset()
	{
		// Clears all four part flags of the area and saves; called when the area is completed and
		// when the player restarts it.
		for(int i = 0; i < 4; i++){
			MPcurrentSetting.ChangeCategoryProgress(clearFlags[((int)areaMode),i], UserSettings.MapPuzzle.ProgressStatus.UnAccomplished);
		}
		SharedSettings.currentUser.Synchronize();
	}

    // piece put in the hole
    void pieceDrop()
    {
		// Recomputes the piece position from the last touch point, because the release frame has
		// no touch to read.
		Vector3 grabObjectPos2D = _2DCamera.ScreenToWorldPoint(vec) - (Vector3)holdPointGap;
		pieceObject.transform.position = grabObjectPos2D;
		nowPiecePos.x = pieceObject.transform.localPosition.x;
		nowPiecePos.y = pieceObject.transform.localPosition.y;
		// Tests the snap against the parent's origin; for example, a 200 x 100 piece at scale 1.25
		// snaps within 125 and 62.5. A snap plays the snap tween and sound, hides the name ring
		// and moves sceneState from 0 to 1. A miss shrinks the piece to its resting scale and
		// tweens it back to the tray.
		if((Mathf.Abs(nowPiecePos.x) <= snapArea.x) & (Mathf.Abs(nowPiecePos.y) <= snapArea.y)){
			AudioClip ac = ResourcesEx.Load("Sound/Effect/wap") as AudioClip;
			piecesParentObject.audio.clip = ac;
			setPieceTweenPosition(piecesTweens[0]);
			_pieceCountryName.SetActive(false);
			piecesParentObject.audio.PlayDelayed(0.25f);
			sceneState++;
		}else{
			pieceObject.transform.localScale = new Vector3(pieceObjectScale[1], pieceObjectScale[1], 1f);
			setPieceTweenPosition(piecesTweens[1]);
		}
    }

    // 内部処理
    // 使われているtexture2Dの100%を代入用(100%代入の他にlerpに使うこともできる).
    void setMapPieceColor(string countryCode, Color color)
    {
        // Finds the piece by country code under the Pieces object created in initObjectSetting.
        mapPieceObject = _mapBaseObject.transform.FindChild("Pieces/" + countryCode).gameObject;
        MapCommonControls.setSplineColor(mapPieceObject, color);
    }

    void targetSetAndZoom(Transform _targetTransform)
    {
		// Tweens the camera to the given transform's world position over 1 second.
		targetPos = _targetTransform.position;
        setTweenPosition(_mainCameraObject, 1f, targetPos);
    }

	public string tweensEnd(UITweener id)
	{
		// Callback named by every tween helper; it records which object's tween finished for the
		// polling states.
		tweenEndFlag = true;
		finishedTweenName = id.transform.name;
		return finishedTweenName;
	}

	void setScreenFader(float _alpha)
	{
		// Colours the fader curtain black with the given alpha: 0 hides it, and 0.6 is the dim
		// level where the fades stop.
		MR[0].material.color = new Color(0,0,0, _alpha);
	}

	void bgmVolumeControl(float ratio)
	{
		// Moves the volume by the ratio per second and stops fading at the limit for that
		// direction. Going up the limit is defaultBgmVol; going down it is defaultBgmVol times
		// vMinThreshold.
		bgmVol = bgmVol + (fadeRatio * Time.deltaTime);
    	if(Mathf.Sign(ratio) >= 0.0f){
    		if(bgmVol >= defaultBgmVol){
    			bgmVol = defaultBgmVol;
    			fadeFlag = false;
    		}
    	}else{
    		if(bgmVol <= (defaultBgmVol * vMinThreshold)){
    			bgmVol = defaultBgmVol * vMinThreshold;
				fadeFlag = false;
    		}
    	}
    	gameBGMObject.audio.volume = bgmVol;
	}

	void setBackFlag()
	{
		backFlag = true;
	}

	void pressNoButton()
	{
		// Restarts the area: part 1, all part flags cleared and a new shuffle dealt, then state 23
		// moves to 24.
		if(decided) return;
		decided = true;
		_dialogNoBtn.audio.Play();
		areaPart = 1;
		progressReset();
		initPlayPart();
		sceneState++;
	}

	void pressYesButton()
	{
		// From the continue dialog (state 23) this deals the saved part and recolours the earlier
		// parts. From the break dialog (state 43) the next part is dealt later in state 45, so
		// only the state advances.
		if(decided) return;
		decided = true;
		_dialogYesBtn.audio.Play();
		if(sceneState != 43){
			initPlayPart(); // 初期化
			initClearedPart(); 
		}
		sceneState++;
	}

//--------------------------------------------------------------------------------------------------
    void setWorldPiece(string countryCode)
    {
		// 2D
		_pieceObjectSrc = _mapBaseObject.transform.FindChild("Pieces/" + countryCode).gameObject;
    	pieceObject = Instantiate(_pieceObjectSrc) as GameObject;
    	pieceObject.transform.parent = piecesParentObject.transform;
    	pieceObject.transform.name = "selectedPuzzlePiece";
		MapCommonControls.setSplineColor(pieceObject, blinkColor[1]);
        // Copies the curves of the first two TweenPosition components on the piecesTweens object
        // into two new tweens on the piece, so that object needs at least two.
        TweenPosition[] tpList = _piecesTweensObj.GetComponents<TweenPosition>();
        piecesTweens = new TweenPosition[tpList.Length];
        piecesTweens[0] = pieceObject.AddComponent<TweenPosition>();
        piecesTweens[1] = pieceObject.AddComponent<TweenPosition>();
    	for(int i = 0; i < 2; i++){
            Keyframe[] keys = tpList[i].animationCurve.keys;
            AnimationCurve curve = new AnimationCurve(keys);
            piecesTweens[i].animationCurve = curve;
		    piecesTweens[i].eventReceiver = _sceneManageObject;
		    piecesTweens[i].callWhenFinished = "tweensEnd";
    	}
    	// Index 0 snaps to the parent's origin and index 1 returns to the same tray position as
    	// defaultPiecePos; both take 0.3 s.
    	piecesTweens[0].to = new Vector3(0f,0,-10f);
    	piecesTweens[1].to = new Vector3(halfScreenWidth-190,-300f,-10f);
		piecesTweens[0].duration = 0.3f;               piecesTweens[1].duration = 0.3f;
		pieceObject.transform.localPosition = nowPiecePos;
		pieceObjectSize = MapCommonControls.GetMeshSize(pieceObject);
		pieceObjectSize.x = Mathf.Abs(pieceObjectSize.x);
		pieceObjectSize.y = Mathf.Abs(pieceObjectSize.y);
		Vector3 fitScale = Vector3.zero;
		pieceObjectScale = new float[]{1.0f, 0.8f, 1.0f};
       	fitScale.x = 250f / pieceObjectSize.x;
    	fitScale.y = 250f / pieceObjectSize.y;
    	// Fits the longer side to 250 units, clamps the scale to 0.8 to 10, and sets the tray
    	// scale to 80% of that. For example, a 500 x 200 piece gives 0.5, clamped to 0.8, with
    	// tray scale 0.64 and a snap area of 200 x 80.
    	pieceObjectScale[2] = (pieceObjectSize.x > pieceObjectSize.y)? fitScale.x : fitScale.y;
    	pieceObjectScale[2] = (pieceObjectScale[2] < 0.8f)? 0.8f : (pieceObjectScale[2] > 10f)? 10f : pieceObjectScale[2];
    	pieceObjectScale[1] = pieceObjectScale[2] * 0.8f;
    	snapArea.x = pieceObjectSize.x * pieceObjectScale[2] / 2;
    	snapArea.y = pieceObjectSize.y * pieceObjectScale[2] / 2;
        mapPieceObject = _mapBaseObject.transform.FindChild("Pieces/" + countryCode).gameObject;
        // _targetPos x and y take the map piece's world position, the point the camera zooms to
        // when the piece is grabbed.
        _targetPos.x = mapPieceObject.transform.position.x;
        _targetPos.y = mapPieceObject.transform.position.y;
        Country country = new Country(0, 0, 0, string.Empty, 0, 0, Vector3.zero);
	    CountriesInfo.SharedInstance.SetLanguage(Lang);
		// 引数はCountryCode(3桁を想定, CountriesInfoAssets.csvの国コード規定を参照)
		country = CountriesInfo.SharedInstance.GetCountryWithCode(countryCode);
		countryId = country.countryNumber;
    	_countryNameObject.GetComponent<UILabel>().text = country.countryName;
		string fullCountryName = country.countryFullName;
		// Full names store line breaks as a backslash followed by n; they become real newlines
		// here.
		_countryFullNameObject.GetComponent<UILabel>().text = fullCountryName.Replace("\\n","\n");
		if((countryCode == "GBR") && (Lang == "EN")){
	    	_countryFullNameObject.transform.localScale = new Vector3(24f, 24f, 1f);
		}else{
	    	_countryFullNameObject.transform.localScale = new Vector3(30f, 30f, 1f);
		}
		// Loads the flag atlas by country code and keeps it in _flagObj until state 7 destroys it.
		_flagObj = Instantiate(ResourcesEx.Load("Flags/L/" + countryCode + " Atlas"), Vector3.zero, Quaternion.identity) as GameObject;
		UIAtlas inAtlas = _flagObj.GetComponent<UIAtlas>();
		_countryFlagImageObject.GetComponent<UISprite>().atlas = inAtlas;
		_countryFlagImageObject.GetComponent<UISprite>().spriteName = countryCode;
		pieceObject.AddComponent("AudioSource");
		// Picks the name voice clip by Lang and country code; state 4 plays it.
		AudioClip ac = ResourcesEx.Load("Sound/CountryName/" + Lang + "/" + countryCode) as AudioClip;
		pieceObject.audio.clip = ac;
		int countryNameLength = country.countryName.Length;
		// Centres the letters in the ring slots; for example, 16 slots and a 6-letter name fill
		// slots 5 to 10. A name longer than the slots gets a negative sideSpace and shows a middle
		// window, so 20 letters in 16 slots shows letters 2 to 17.
		int sideSpace = (countryNameLengthLimit - countryNameLength) / 2;
		for(int i = 0; i < countryNameLengthLimit; i++){
			GameObject textObj = _pieceCountryName.transform.GetChild(i).gameObject;
			string nameSeg;
			if(!((i >= sideSpace) & (i < (sideSpace+countryNameLength)))){
				nameSeg = string.Empty;
			}else{
				nameSeg = country.countryName.Substring(i-sideSpace,1);
			}
			textObj.GetComponent<TextMesh>().text = nameSeg;
		}
		_pieceCountryName.SetActive(true);
		Vector3 centering;
		// Odd-length names turn the ring by a full slot angle and even-length names by half a
		// slot; with 16 slots these are 18.75 and 9.375 degrees.
		if(countryNameLength % 2 == 1){
			centering = new Vector3(0, 0, -300f / countryNameLengthLimit);
		}else{
			centering = new Vector3(0, 0, -150f / countryNameLengthLimit);
		}
		_pieceCountryName.transform.eulerAngles = centering;

		// The piece starts at its tray scale.
		pieceObject.transform.localScale = new Vector3(pieceObjectScale[1], pieceObjectScale[1], 1f);
		stickerFlag = false;
		// stickerFlag is set only for countries on the sticker collection list whose id is not yet
		// among the user's stickers.
		for(int i = 0; i < SCContext.StickerCollectionCountries.Length; i++){
			if(SCContext.StickerCollectionCountries[i] == countryCode){
				stickerFlag = !SharedSettings.currentUser.sticker.existsCountryIdInStcikers(countryId);
			}
		}
	}

    void removeWorldPiece()
    {
		// Resets the position and sets the scale to zero, so the placed piece vanishes from the
		// tray while the map piece blinks; state 7 destroys it.
		nowPiecePos = defaultPiecePos;
		pieceObject.transform.localPosition = nowPiecePos;
		pieceObject.transform.localScale = Vector3.zero;
    }

	//For postPhisic
	void scrollSlipControl()
	{
		// Friction is applied per frame, not per second; for example, 1000 units per second falls
		// to about 28 after 34 frames. The slide ends when Unity's approximate Vector3 equality
		// treats the velocity as zero.
		vectorVelocity = vectorVelocity * friction;
		if (vectorVelocity == Vector3.zero) {
			scrollSlip = false;
		}
		nowPos = nowPos + (vectorVelocity * Time.deltaTime);
		// Past an edge the position is reflected back inside, and that velocity component is
		// reversed and damped again by friction. For example, x at WorldMapSize.x + 10 becomes
		// WorldMapSize.x - 10.
		if (nowPos.x >= WorldMapSize.x) {
			nowPos.x = (WorldMapSize.x * 2f) - nowPos.x;
			vectorVelocity.x = -vectorVelocity.x * friction;
		}else if (nowPos.x <= 0) {
			nowPos.x = -nowPos.x;
			vectorVelocity.x = -vectorVelocity.x * friction;
		}
		if (nowPos.y <= WorldMapSize.y) {
			nowPos.y = (WorldMapSize.y * 2f) - nowPos.y;
			vectorVelocity.y = -vectorVelocity.y * friction;
		}
		else if (nowPos.y >= 0) {
			nowPos.y = -nowPos.y;
			vectorVelocity.y = -vectorVelocity.y * friction;
		}
		_mainCameraObject.transform.position = nowPos;
	}

	void setDefaultTweenScale(GameObject go)
	{
		// Each tween helper clears tweenEndFlag, points the tween's finish callback at tweensEnd
		// on the Scene Manager object, then plays and resets the tween.
		tweenEndFlag = false;
		TweenScale ts = go.GetComponent<TweenScale>();
		ts.eventReceiver = _sceneManageObject;
		ts.callWhenFinished = "tweensEnd";
		ts.Play(true);
		ts.Reset();
	}

	void setTweenScale(GameObject go, float sec, Vector3 tscale)
	{
		tweenEndFlag = false;
		TweenScale ts = go.GetComponent<TweenScale>();
		ts.eventReceiver = _sceneManageObject;
		ts.callWhenFinished = "tweensEnd";
		ts.scale = tscale;
		ts.duration = sec;
		ts.Play(true);
		ts.Reset();
	}

	void setDefaultTweenPosition(GameObject go, int i)
	{
		tweenEndFlag = false;
		// Plays one of the object's preset position tweens by index; the start board uses index 0
		// in state 21 and index 1 in state 32.
		TweenPosition[] tp = go.GetComponents<TweenPosition>();
		tp[i].eventReceiver = _sceneManageObject;
		tp[i].callWhenFinished = "tweensEnd";
		tp[i].Play(true);
		tp[i].Reset();
	}

	void setTweenPosition(GameObject go, float sec, Vector3 tpos)
	{
		tweenEndFlag = false;
		TweenPosition tp = go.GetComponent<TweenPosition>();
		tp.eventReceiver = _sceneManageObject;
		tp.callWhenFinished = "tweensEnd";
		// Tweens from the current local position to tpos; initObjectSetting uses a duration of 0
		// to place the camera at once.
		tp.from = go.transform.localPosition;
		tp.to = tpos;
		tp.duration = sec;
		tp.Play(true);
		tp.Reset();
	}

	void setPieceTweenPosition(TweenPosition tp)
	{
		tweenEndFlag = false;
		tp.eventReceiver = _sceneManageObject;
		tp.callWhenFinished = "tweensEnd";
		// Starts from where the piece was dropped; setWorldPiece already set the target and
		// duration.
		tp.from = pieceObject.transform.localPosition;
		tp.Play(true);
		tp.Reset();
	}

	// 共通化済 : パズルのピース、テキストの初期設定
	void initObjectSetting()
    {
		// Runs in Start, after Awake has set areaMode, which picks the area's piece prefab. The
		// clone is named Pieces so that countries can be found as Pieces/ followed by the code.
		_mapBaseObject = GameObject.Find("mapBase");
		GameObject newMapPieceObject = Instantiate(ResourcesEx.Load(mapPieceObjectPath[((int)areaMode)])) as GameObject;
		newMapPieceObject.transform.parent = _mapBaseObject.transform;
		newMapPieceObject.transform.name = "Pieces";

		_defaultCameraTop = GameObject.Find("mainCameraTopPosition").GetComponent<Transform>();
		_africaCameraTop = GameObject.Find("mainCameraAfricaStartPosition").GetComponent<Transform>();
		_americaCameraTop = GameObject.Find("mainCameraAmericaStartPosition").GetComponent<Transform>();
		_asiaCameraTop = GameObject.Find("mainCameraAsiaStartPosition").GetComponent<Transform>();
		_europeCameraTop = GameObject.Find("mainCameraEuropeStartPosition").GetComponent<Transform>();
		_oceaniaCameraTop = GameObject.Find("mainCameraOceaniaStartPosition").GetComponent<Transform>();
		// The order is Asia, Europe, Africa, America, Oceania to match areaMode, with the overall
		// top position sixth.
		_targetDefaultTransform = new Transform[] {	_asiaCameraTop,
													_europeCameraTop,
													_africaCameraTop,
													_americaCameraTop,
													_oceaniaCameraTop,
													_defaultCameraTop
													};
		_zoomInLimit = GameObject.Find("ZoomInLimit").GetComponent<Transform>();
		_zoomOutLimit = GameObject.Find("ZoomOutLimit").GetComponent<Transform>();
		_2DCameraObject = GameObject.Find("2DCamera");
		_mainCameraObject = GameObject.FindWithTag("MainCamera");
		_2DCamera = GameObject.Find("2DCamera").camera;
		_piecesTweensObj = GameObject.Find("Objects/piecesTweens");
		_textSrcObj = GameObject.Find("Objects/text");
		_sceneManageObject = GameObject.Find("Scene Manager");	// Tweenの受け先
		FC = GameObject.Find("3D/Main Camera/FaderCurtain");
		// MR[0] is the curtain renderer used by setScreenFader.
		MR = FC.GetComponents<MeshRenderer>();
		_countryInfoDialog = GameObject.Find("MPCountryInfoDialog");
		_countryNameBase = GameObject.Find("MPCountryNameBase");
		_countryNameObject = GameObject.Find("MPCountryNameLabel");
		_countryFullNameObject = GameObject.Find("MPFullCountryNameLabel");
		_countryFlagImageObject = GameObject.Find("FlagImg");
		_mapPieceBaseObject = GameObject.Find("MPPieceBase");
		_backButtonObject = GameObject.Find("BackButton");
		_pieceCountryName = GameObject.Find("2D/Pieces/countryName");
		piecesParentObject = GameObject.Find("2D/Pieces");
    	teaBreakDialog = GameObject.Find("2D/MPDialogAssets");
    	infoTextLabel = GameObject.Find("2D/MPDialogAssets/MPDialog/MPInfoTextLabel");
    	remainNumTextLabel = GameObject.Find("2D/MPDialogAssets/MPDialog/MPRemainingNumLabel");
    	_dialogYesBtn = GameObject.Find("2D/MPDialogAssets/MPDialog/YesBtn");
    	_dialogNoBtn = GameObject.Find("2D/MPDialogAssets/MPDialog/NoBtn");
    	chizukoChar = GameObject.Find("2D/MPDialogAssets/Chizuko_talk_ssa");
    	chizukoSerifBalloon = GameObject.Find("2D/MPDialogAssets/ChizukoSelifBalloon");
    	gameBGMObject = GameObject.Find("gameBGM");

    	// setup blink material color palette
    	blinkColor = new Color[2];
    	blinkColor[0] = new Color(0.827f, 0.110f, 0.216f, 1.0f);
    	blinkColor[1] = new Color(1.000f, 0.561f, 0.161f, 1.0f);
    	clearColor = new Color(0.718f, 0.788f, 0.000f, 1.0f);

    	_countryInfoDialog.transform.localPosition = new Vector3(0f, 0f, -0.2f);
		// Places the camera at the overall top view at once.
		_mainCameraObject.transform.localPosition = _defaultCameraTop.position;
       	setTweenPosition(_mainCameraObject, 0f, _defaultCameraTop.position);

    	_pieceBaseName = "MPPieceBase";
    	_backButtonName = "BackButton";
    	friction = 0.9f;

    	// intro texts setup
    	string filetext = "BillboardText/StartTxt" + Lang;
    	startBoard = GameObject.Find("2D/StartBoard");
		GameObject newTextObject = Instantiate(ResourcesEx.Load(filetext)) as GameObject;
		newTextObject.transform.parent = startBoard.transform;
		newTextObject.transform.localPosition = Vector3.zero;

		// outro text
		filetext = "BillboardText/CompletedTxt" + Lang;
		completeBoard = GameObject.Find("2D/CompleteBoard");
		GameObject newCompTextObj = Instantiate(ResourcesEx.Load(filetext)) as GameObject;
		newCompTextObj.transform.parent = completeBoard.transform;
		newCompTextObj.transform.localPosition = Vector3.zero;
		newCompTextObj.transform.localScale = new Vector3(1, 1, 1);

		// hide the sea terrain
		transparentSea = _mapBaseObject.transform.FindChild("sea").gameObject;
		// Makes the sea mesh fully transparent.
		MapCommonControls.setSplineAlpha(transparentSea, 0f);


		// Sets the slot count for the letter ring around the tray piece.
		if(Lang == "JP"){
		countryNameLengthLimit = 16;
		}else if(Lang == "EN"){
			countryNameLengthLimit = 32;
		}else{
			countryNameLengthLimit = 16;
		}

		// add text obj of vertical around the puzzle's upper area
		for(int i = 0; i < countryNameLengthLimit; i++){
			GameObject textObj = Instantiate(_textSrcObj) as GameObject;
			textObj.transform.parent = _pieceCountryName.transform;
			textObj.transform.name = i.ToString();
			textObj.GetComponent<TextMesh>().text = string.Empty;
			// Spreads the slots over 300 degrees at radius 120, starting at -150 degrees. For
			// example, 16 slots are 18.75 degrees apart, with slot 8 at 0 (straight up) and slot
			// 15 at 131.25. Each letter is rotated to follow the ring.
			float r = 120f;
			float slotAngle = 300f / countryNameLengthLimit;
			float a = -(150 - (slotAngle * i));
			textObj.transform.localPosition = new Vector3(r * Mathf.Sin(a * Mathf.Deg2Rad), r * Mathf.Cos(a * Mathf.Deg2Rad), -20);
			Vector3 textRot = new Vector3(0,0,-a);
			textObj.transform.eulerAngles = textRot;
		}

		int sw = Screen.width;	int sh = Screen.height;
		// Scales the screen width by 480 per screen height; for example, 1136 x 640 gives 852.
		// This puts the back button at x -792 and the tray piece base and name ring at x 662.
		halfScreenWidth = (float)sw * (480f / (float)sh);
		Vector3 OBackPos = _backButtonObject.transform.localPosition;
		OBackPos.x = 60f - halfScreenWidth;
		_backButtonObject.transform.localPosition = OBackPos;
		Vector3 PiecePos = _mapPieceBaseObject.transform.localPosition;
		PiecePos.x = halfScreenWidth - 190f;
		_mapPieceBaseObject.transform.localPosition = PiecePos;
		PiecePos = _pieceCountryName.transform.localPosition;
		PiecePos.x = halfScreenWidth - 190f;
		_pieceCountryName.transform.localPosition = PiecePos;
	}

	// ターゲットをcsvファイルから取ってくる
	void initPuzzleMode(CountryArea _areaMode, int _part)
    {
		// Counts pieces for the chosen area. For each part 1 to 4, countries flagged isPieceExists
		// are whitened on the map and added to areaMedalMax; other areas are queried but skipped.
		areaMedalMax = 0;
		areaTotalCount = 0;
		for(int i = 0; i <= (int)CountryArea.Oceania; i++){
			for(int j = 1; j <= 4; j++){
				countryList = CountriesInfo.SharedInstance.GetCountriesWithArea((CountryArea)i, j, false);
				if(i == (int)_areaMode){
					listCountMax = 0;
					pieceCountryCodes = new string[countryList.Count];
					for(int k = 0; k < countryList.Count; k++){
						if(countryList[k].isPieceExists){
							pieceCountryCodes[listCountMax] = countryList[k].countryCode;
							setMapPieceColor(pieceCountryCodes[listCountMax],new Color(1, 1, 1, 1));
							listCountMax++;
						}
					}
					partCountLimit = listCountMax;
					areaMedalMax += listCountMax;
				}
			}
		}

		// sceneState 20 starts the intro once Update runs.
		_defaultTargetPos = _targetDefaultTransform[((int)areaMode)].position;
		sceneState = 20;		// tweenTo
		setScreenFader(0f);

    	// Creates a fresh 16-slot drag history for the fling calculation.
    	movingTimeStack = new float[16];
    	positionStack = new Vector2[16];
    	posStackCounter = 0;
		recentDistance = 0;
		puzzlePieceCounter = 0;
    }
    
    //	パズル開始時の初期設定
    void initPlayPart()
    {
		listCountMax = 0;
		// Collects the current part's countries that have a piece; tempList starts as 0, 1, 2 and
		// so on over them.
		countryList = CountriesInfo.SharedInstance.GetCountriesWithArea(areaMode, areaPart, false);
		int[] tempList = new int[countryList.Count];
    	pieceCountryCodes = new string[countryList.Count];
		for(int i = 0; i < countryList.Count; i++){
			if(countryList[i].isPieceExists){
				tempList[listCountMax] = listCountMax;
				pieceCountryCodes[listCountMax] = countryList[i].countryCode;
				listCountMax++;
			}
		}
		partCountLimit = listCountMax;
		// Only countries with a piece are dealt; tempList indexes them, so shuffledCountryCodes has no
		// empty slots.
		shuffledCountryCodes = new string[partCountLimit];
		
		//Fisher Yates (Knuth) Shuffle
		System.Random random = new System.Random();
        // Each pass swaps slot pn with a random slot from 0 to pn. For example, with three pieces
        // [0,1,2], pn 2 with k 0 gives [2,1,0], and pn 1 with k 1 leaves it, so the third, second
        // and first countries are dealt in that order.
        int pn = partCountLimit;
        while (pn > 1) {
            pn--;
            int k = random.Next(pn + 1);
            int value = tempList[k];
			tempList[k] = tempList[pn];
            tempList[pn] = value;
        }
		for(int i = 0; i < partCountLimit; i++){
			shuffledCountryCodes[i] = pieceCountryCodes[tempList[i]];
		}

        // Sets up medals for the part's piece count, and the camera returns to the area start over
        // 3 seconds.
        medalGetCount = ClearMedalAction.InitMedals(partCountLimit);
        setTweenPosition(_mainCameraObject, 3, _defaultTargetPos);
        puzzlePieceCounter = 0;		// reset
    }

    // 既にクリアしたパートを着色
    void initClearedPart()
    {
    	// Parts before areaPart count as done: their pieces get clearColor and are added to
    	// areaTotalCount, so the area-complete check includes them. For example, parts of 5 and 6
    	// pieces with areaPart 3 give 11.
    	for(int i = 1; i < areaPart; i++){
			countryList = CountriesInfo.SharedInstance.GetCountriesWithArea(areaMode, i, false);
    		for(int k = 0; k < countryList.Count; k++){
    			if(countryList[k].isPieceExists){
    				setMapPieceColor(countryList[k].countryCode, clearColor);
    				areaTotalCount++;
    				listCountMax++;
				}
			}
    	}
    }

    // 共通化済 : プレイヤーの収集状況を取得
    void getUserInfo()
    {
    	// MPcurrentSetting is queried in Awake and state 52 and updated when parts or areas are
    	// cleared, each change followed by Synchronize.
    	MPcurrentSetting = SharedSettings.currentUser.mapPuzzle;
    }

    // 共通化済 : プレイヤーのロケール情報を取得
    void getCommonInfo()
    {
		// Only Japanese gives JP. Every other language uses EN, which picks English text, English
		// voice clips and the 32-slot letter ring.
		Lang = (Localization.instance.currentLanguage == "Japanese")? "JP" : "EN";
	}
}
