/*
 * Runs one part of a map quiz as a state machine driven by quizClearProc in Update. States 10–14
 * fly the camera to the area and show, then hide, the start board; 15 poses a question; 0 takes a
 * press and release on one of three buttons; 1–7 judge it, play sounds, duck the BGM and return
 * the camera; and 16–17 fade out and show results. The tween helpers clear tweenEndFlag and set
 * "tweensEnd" as the finish message sent to the Scene Manager object. States advance only when the
 * flag is set and finishedTweenName matches the object they wait on. Awake reads area and part
 * from MQContext, and Start must build references in initObjectSetting before initQuizMode uses
 * them.
 */
using	UnityEngine;
using	System.Collections.Generic;

public class MQmain : MonoBehaviour
{
	#region scenemanage
	private SceneChange _sceneChange;
	#endregion
	
	#region セットする変数
	// Map
	private string[] mapPieceObjectPath = {
		"MAP/PiecesAsia",
		"MAP/PiecesEurope",
		"MAP/PiecesAfrica",
		"MAP/PiecesAmerica",
		"MAP/PiecesOceania"
	};
	// カメラの初期位置の切り替え用
	private Transform[] _targetDefaultTransform;

	private Transform _defaultCameraTop;
	private Transform _africaCameraTop;
	private Transform _americaCameraTop;
	private Transform _asiaCameraTop;
	private Transform _europeCameraTop;
	private Transform _oceaniaCameraTop;

	private Vector3 _targetPos;
	/// <summary>
	/// Camera destination for the current question: x and y come from the piece position, and z
	/// from the zoom computed in setQuestionCountry.
	/// </summary>
	private Vector3 targetPos;
	private Vector3 _defaultTargetPos;

	private GameObject _mainCameraObject;
	private Camera _2DCamera;

	// Scene Manage
	private GameObject _sceneManageObject;
	
	// Color
	private	Color selectedCountryColor = new Color(0.718f, 0.788f, 0.000f, 1.000f);
	private	Color selectButtonColor = new Color(0.553f, 0.760f, 0.120f, 1.000f);
	private	Color selectedButtonColor = new Color(0.700f, 1.000f, 0.000f, 1.000f);

	// Answer sign
	private GameObject answerMaruObject;
	/// <summary>
	/// Two cross marks, one per wrong choice; state 1 places them over the wrong buttons in button
	/// order.
	/// </summary>
	private GameObject[] answerBatsuObject;

	// Others
	private float mse_scroll;
	private RaycastHit myhit;
	private Ray ray;
	private Vector3 vec, offset;
	private string selectedGameObjectName;
	private MeshRenderer[] MR;

	private GameObject _countryInfoDialog;

	private GameObject	_countryNameBase;		// 国名の表示等の基準ゲームオブジェクト

	private GameObject _countryNameObject;
	private GameObject _countryFullNameObject;
	private GameObject _countryFlagImageObject;

	private GameObject _mapPieceBaseObject;

	private GameObject _controlBGMObject;
	private GameObject	mapPieceObject;
	private GameObject _mapBaseObject;

	private	CountryArea	areaMode;
	private	int	areaPart;
	private	int	questionIndex; //	問題数カウンタ
	private	int	maxQuizCounter; //	限界値カウンタ
	private	GameObject	nowCountryMapObject;

	private GameObject backButtonObject;

	private GameObject judgeSound, countryNameSound;

	private float	timeMarkerA, timeMarkerB;

	/// <summary>
	/// Current step of the state machine in Update; initQuizMode starts it at 10, and 18 is an idle
	/// end state.
	/// </summary>
	private int	quizClearProc = 0;

	private List<Country> countryList;
	private List<string> _tempArray;
	/// <summary>
	/// Codes of the part's countries that have map pieces, in shuffled order; questionIndex walks
	/// it from 0 to partCountLimit-1.
	/// </summary>
	private string[] countryCodeList; //	出題用国リスト
	private string[] _countryCodeList; //	出題用国リスト
	private int	listCountMax; //	出題用国リスト最大数
	private int	partCountLimit; //	パート別国数


	/// <summary>
	/// One entry per question, indexed by questionIndex, later read by the result dialog and the
	/// perfect-score check.
	/// </summary>
	private	bool[] resultStatus; //	回答結果
	private string nowCountryCode; //	出題対象の国

	private GameObject startBoard;

	private GameObject _selectButtonObjectSrc;
	[SerializeField]
	private float _selectLabelbaseScale = 48;
	private GameObject[] answerButtonObject;
	private GameObject[] answerLabel;
	private string[] answerSelectCode;
	/// <summary>
	/// Three flags with exactly one true, marking which button holds the country being asked.
	/// </summary>
	private List<bool> isCorrectChoice;

	private UILabel[] _answerLabel;

	private bool firstTime = true;

	private Vector2 _mapPieceObjectScale;
	private Vector3 mapPieceObjectSize;

	/// <summary>
	/// Button index hit on press, or -1 if none; a choice only counts when the release hits the
	/// same button.
	/// </summary>
	private int	yourSelectPending = 0;
	private int	yourSelect = 0;
	
	private bool	tweenEndFlag = false;
	private	string	finishedTweenName;

	private	bool	areaClear = false;

	private float	alphaCounter;

	private	bool	isEndScene = false;

	private	GameObject	gameBGMObject;
	/// <summary>
	/// Current BGM volume, moved by bgmVolumeControl between defaultBgmVol*vMinThreshold and
	/// defaultBgmVol.
	/// </summary>
	private	float	bgmVol;
	private	float	defaultBgmVol;
	private	float	vMinThreshold;
	private	float	fadeRatio;
	private	bool	fadeFlag = false;
	/// <summary>
	/// Set once the BGM has finished ducking; state 2 waits for it before playing the country name.
	/// </summary>
	private	bool	voiceOK = false;
	#endregion

	#region コンテキストから情報を取得
	private	string	Lang = "JP";
	private	SystemLanguage	LangId = SystemLanguage.Japanese;
	
	/// <summary>
	/// Progress categories indexed [area, part-1]; rows are indexed by areaMode cast to int, so
	/// their order must match CountryArea's values.
	/// </summary>
	private	UserSettings.MapQuiz.ProgressCategory[,] clearFlags = {
		{ UserSettings.MapQuiz.ProgressCategory.ASIA_CFP1 , UserSettings.MapQuiz.ProgressCategory.ASIA_CFP2 , UserSettings.MapQuiz.ProgressCategory.ASIA_CFP3 , UserSettings.MapQuiz.ProgressCategory.ASIA_CFP4 } ,
		{ UserSettings.MapQuiz.ProgressCategory.EUROPE_CFP1, UserSettings.MapQuiz.ProgressCategory.EUROPE_CFP2, UserSettings.MapQuiz.ProgressCategory.EUROPE_CFP3, UserSettings.MapQuiz.ProgressCategory.EUROPE_CFP4 } ,
		{ UserSettings.MapQuiz.ProgressCategory.AFRICA_CFP1, UserSettings.MapQuiz.ProgressCategory.AFRICA_CFP2, UserSettings.MapQuiz.ProgressCategory.AFRICA_CFP3, UserSettings.MapQuiz.ProgressCategory.AFRICA_CFP4 } ,
		{ UserSettings.MapQuiz.ProgressCategory.AMERICA_CFP1, UserSettings.MapQuiz.ProgressCategory.AMERICA_CFP2, UserSettings.MapQuiz.ProgressCategory.AMERICA_CFP3, UserSettings.MapQuiz.ProgressCategory.AMERICA_CFP4 } ,
		{ UserSettings.MapQuiz.ProgressCategory.OCEANIA_CFP1, UserSettings.MapQuiz.ProgressCategory.OCEANIA_CFP2, UserSettings.MapQuiz.ProgressCategory.OCEANIA_CFP3, UserSettings.MapQuiz.ProgressCategory.OCEANIA_CFP4 } };
	
	
	private	void	getCommonInfo()
	{
		// Only Japanese maps to JP; every other system language falls back to English.
		Lang = ( SharedSettings.common.language == SystemLanguage.Japanese ) ? "JP" : "EN";
		Localization.instance.currentLanguage = ( Lang == "JP" ) ? "Japanese" : "English";
		LangId = SharedSettings.common.language;
	}
	#endregion

	private	void	Awake()
	{
		getCommonInfo();
		
		// Loads country names for the chosen language; a failure is only logged and the scene
		// continues.
		bool status = CountriesInfo.SharedInstance.SetLanguage(Lang);
		if( status == false )
		{
			DebugUtil.Log("LoadCountryInfo : load status "+status);
		}
		// MQContext must be set before this scene loads; part is 1-based, as clearFlags[...,
		// areaPart-1] shows.
		areaMode = MQContext.area;
		areaPart = MQContext.part;
	}

	private	void	Start()
	{
		// Must run first, because initQuizMode colors pieces under mapBase/Pieces, tweens the
		// camera and reads BGM volume through references set here.
		initObjectSetting();

		initQuizMode(areaMode, areaPart);

		// Start time for the StartBoard wait in state 12, which moves on 4 seconds after this
		// point.
		timeMarkerA = Time.realtimeSinceStartup;
	}

	void	Update()
	{
		switch( quizClearProc )
		{
			case 0:	// 入力待ち
				// Press and release are tracked separately: only the first frame of a hold records
				// which button is under the pointer.
				if( Input.GetMouseButton(0) )		// mouse down
				{
					vec = Input.mousePosition;
					if( firstTime )
					{
						firstTime = false;
						ray = _2DCamera.ScreenPointToRay(vec);
						yourSelectPending = -1;
						if( Physics.Raycast(ray, out myhit) )
						{
							selectedGameObjectName = myhit.collider.gameObject.name;
							for( int i=0;i<3;i++ )
							{
								if( selectedGameObjectName == "SelectButton"+i )
								{
									yourSelectPending = i;
								}
							}
						}
					}
				}
				if( Input.GetMouseButtonUp(0) )		// mouse up
				{
					// Raycasts from vec, the pointer position recorded while the button was held.
					ray = _2DCamera.ScreenPointToRay(vec);
					yourSelect = -1;
					if( Physics.Raycast(ray, out myhit) )
					{
						selectedGameObjectName = myhit.collider.gameObject.name;
						for( int i=0;i<3;i++ )
						{
							if( selectedGameObjectName == "SelectButton"+i )
							{
								yourSelect = i;
							}
						}
					}

					// Example: press and release on SelectButton1 moves on to judging; press on
					// SelectButton1 and release on SelectButton2 or off the buttons does nothing.
					if( yourSelect == yourSelectPending && yourSelect >= 0 )
					{
						quizClearProc = 1;
					}
					// Resets so the next press records a fresh pending button.
					firstTime = true;
				}
				break;
			
		case 1:	// 選択した回答の判定
				firstTime = true;
				selectedGameObjectName = string.Empty;
				#region 回答判定
				int	sendCounter = 0;
				// Marks go at x = -400, 0 and 400 for buttons 0, 1 and 2, so the circle sits over
				// the correct button and the crosses over the other two in order.
				Vector3 dispPos = new Vector3(-400, 0, -2);
				GameObject	buttonShape;
				// Highlights the chosen button; state 5 restores selectButtonColor.
				buttonShape = answerButtonObject[yourSelect].transform.FindChild("<Path1>").gameObject;
				buttonShape.GetComponent<RageSpline>().fillColor1 = selectedButtonColor;
				buttonShape.GetComponent<RageSpline>().RefreshMesh();
				
				for( int i=0;i<3;i++ )
				{
					if( isCorrectChoice[i] )
					{
						answerMaruObject.transform.localPosition = dispPos;
					}
					else
					{
						answerBatsuObject[sendCounter].transform.localPosition = dispPos;
						sendCounter++;
					}
					dispPos.x += 400;
				}
				setDefaultTweenScale(answerMaruObject);
				for( int i=0;i<2;i++ )
				{
					setDefaultTweenScale(answerBatsuObject[i]);
				}
				#endregion
				#region 再生
				// Records the result and medal for this question before the sounds play; the
				// result dialog reads resultStatus later.
				if( isCorrectChoice[yourSelect] == true )
				{
					// ○
					judgeSound = _selectButtonObjectSrc.transform.FindChild("MaruSound").gameObject;
					
					resultStatus[questionIndex] = true;
					
					AnswerAction.dispResult(0, 2);
					ClearMedalAction.setGoodMedal(questionIndex);
				}
				else
				{
					// ×
					judgeSound = _selectButtonObjectSrc.transform.FindChild("BatsuSound").gameObject;
					
					resultStatus[questionIndex] = false;

					AnswerAction.dispResult(1, 2);
					ClearMedalAction.setBadMedal(questionIndex);
				}
				judgeSound.audio.Play();
				// Starts ducking the BGM: the volume falls by 1 per second down to 20% of its
				// default, and then voiceOK is set.
				fadeRatio = -1;
				vMinThreshold = 0.2f;
				fadeFlag = true;
				#endregion
				quizClearProc = 2;

				break;

			case 2:	// 音声再生待ち
				if( voiceOK )
				{
					// The clip was set to this question's country name in setQuestionCountry.
					countryNameSound.audio.Play();
					voiceOK = false;

					quizClearProc = 3;
					// Restarts the timer used by state 3.
					timeMarkerA = Time.realtimeSinceStartup;
				}
				break;

			case 3:	// 音声終了待ち
				// Once the name has finished, the BGM fades back up; bgmVolumeControl stops at the
				// default volume, so setting this again each frame is harmless.
				if( ! countryNameSound.audio.isPlaying )
				{
					fadeRatio = 1;
					fadeFlag = true;
				}
				timeMarkerB = Time.realtimeSinceStartup;
				float tDelta = timeMarkerB - timeMarkerA;

				// Moves on 2 seconds after the name started, whether or not it has finished
				// playing.
				if( tDelta >= 2.0f )
				{
					quizClearProc = 4;
				}
				break;

			case 4:	// 国片戻し
				// questionIndex counts answered questions; reaching partCountLimit ends the part
				// after the camera has returned.
				questionIndex++;
				if( questionIndex >= partCountLimit )
				{	// パート終了
					areaClear = true;
				}
				else
				{
					ClearMedalAction.setMedalCursor(questionIndex);
				}
				// The second TweenPosition on Selection moves the answer panel out; the first,
				// used in setQuestionCountry, brings it in.
				setDefaultTweenPosition( _selectButtonObjectSrc, 1 );
				quizClearProc = 5;

				break;

			case 5:	// マップ縮小
				buttonShape = answerButtonObject[yourSelect].transform.FindChild("<Path1>").gameObject;
				buttonShape.GetComponent<RageSpline>().fillColor1 = selectButtonColor;
				buttonShape.GetComponent<RageSpline>().RefreshMesh();
				// tweenEndFlag is set by whichever tween finishes. finishedTweenName is what picks out the
				// one this state waits for.
				if( tweenEndFlag && finishedTweenName == "Selection" )
				{
				// Hides the marks by zeroing their scale; setDefaultTweenScale grows them again on
				// the next answer.
				answerMaruObject.transform.localScale = Vector3.zero;
				for( int i=0;i<2;i++ )
				{
					answerBatsuObject[i].transform.localScale = Vector3.zero;
				}
					quizClearProc = 6;
				}
				break;

			case 6:	// マップ表示
				// Returns the asked piece to white, undoing selectedCountryColor.
				setMapPieceColor(nowCountryCode, new Color(1,1,1,1));
				// Flies the camera back to the area's start position over 2 seconds.
				setTweenPosition(_mainCameraObject, 2.0f, _defaultTargetPos);
				quizClearProc = 7;
				break;

			case 7:
				if( tweenEndFlag && finishedTweenName == "Main Camera" )
				{
					if( areaClear )
					{
						alphaCounter = 0;
						// Starts the screen fade from fully clear.
						quizClearProc = 16;
					}
					else
					{
						quizClearProc = 15;
					}
				}
				break;

		case 10:
			// Entered from initQuizMode, which started this camera tween.
			if( tweenEndFlag && finishedTweenName == "Main Camera" )
			{	// StartBoard Tween再生
				setDefaultTweenPosition( startBoard, 0 );
				startBoard.audio.PlayDelayed(0.25f);
			
				quizClearProc = 11;
			}
			break;
		case 11:
			if( tweenEndFlag && finishedTweenName == "StartBoard" )
			{	// ここまで戻った
				quizClearProc = 12;
			}
			break;
		case 12: // StartBoard用wait
			timeMarkerB = Time.realtimeSinceStartup;
			tDelta = timeMarkerB - timeMarkerA;
			#region Wait処理
			// The 4 seconds are measured from Start, so the camera and board tweens count toward
			// the wait.
			if( tDelta >= 4f )
			{
				quizClearProc = 13;
			}
			#endregion
			break;
		case 13:
			// The second TweenPosition on the start board moves it away.
			setDefaultTweenPosition( startBoard, 1 );
			quizClearProc = 14;
			break;
		case 14:
			if( tweenEndFlag && finishedTweenName == "StartBoard" )
			{	// ここまで戻った
				quizClearProc = 15;
			}
			break;
		case 15:
			// countryCodeList is already shuffled.
			nowCountryCode = countryCodeList[questionIndex];

			// Reached from state 14 for the first question and from state 7 for later ones.
			setQuestionCountry( nowCountryCode );

			quizClearProc = 0;
			break;

		case 16:
			if( alphaCounter <= 0.7f )
			{
				// Raises alpha by 0.025 per frame rather than per second, so the curtain reaches
				// about 0.7 after some 28 frames, whatever the frame rate.
				alphaCounter += 2.5f * 0.01f;
				setScreenFader( alphaCounter );
			}
			else
			{
				quizClearProc = 17;
			}
			break;

		case 17:
			#region 結果ダイアログ表示
			int correctCount = 0;
			for( int i=0;i<partCountLimit;i++ )
			{
				if( resultStatus[i] == true ){correctCount++;}
			}
			GameObject rewardButtonSet = GameObject.Find("ResultDialog/rewardButtonSet");
			GameObject backBtn = GameObject.Find("ResultDialog/BackBtn");
			
			// The reward is shown only for a perfect part whose category is still
			// LockedWithPuzzle; a perfect rerun of an accomplished part shows the back button
			// instead.
			if( ( correctCount == partCountLimit )
			 && ( SharedSettings.currentUser.mapQuiz.CategoryProgressStatus(clearFlags[(int) areaMode,areaPart-1]) == UserSettings.MapQuiz.ProgressStatus.LockedWithPuzzle ) )
			{
				SharedSettings.currentUser.mapQuiz.ChangeCategoryProgress(
					clearFlags[(int) areaMode,areaPart-1],
					UserSettings.MapQuiz.ProgressStatus.Accomplished
				);
				// Persists the part's new Accomplished status before checking the whole area.
				SharedSettings.currentUser.Synchronize();
				
				// 初めてのエリアクリア（4/4）をすると、イベントの分岐が発生する
				bool	firstAllPartClear = isFirstCompleteAllPart();
				// The reward button sends its message to the scene manager object, and the
				// function name chosen below picks the event mode.
				rewardButtonSet.transform.FindChild("CommonBtn0L").GetComponent<UIButtonMessage>().target = _sceneManageObject;
				if( firstAllPartClear )
				{	// 初めてのエリアクリア、スタンプコレクション付き写真イベントシーン遷移
					rewardButtonSet.transform.FindChild("CommonBtn0L").GetComponent<UIButtonMessage>().functionName = "gotoImagePhotoEventAndStamp";
				}
				else		// もうクリアしたエリア、
				{
					rewardButtonSet.transform.FindChild("CommonBtn0L").GetComponent<UIButtonMessage>().functionName = "gotoImagePhotoEvent";
				}
				rewardButtonSet.SetActive(true);
				backBtn.SetActive(false);
			}
			else
			{
				rewardButtonSet.SetActive(false);
				backBtn.SetActive(true);
			}
			backButtonObject.SetActive(false);
			ResultDialog resultDialog = GameObject.Find("ResultDialog").GetComponent<ResultDialog>();
			// The lambda lets the dialog read each question's result by index.
			resultDialog.ShowDialog( partCountLimit
								   , i => { return resultStatus[i]; }
								   , LangId
			);
			#endregion

			// The scene stays idle in state 18 until a dialog button leaves it.
			quizClearProc = 18;

			break;
		case 18:
			break;
		}

		// The fade runs every frame, whatever the state, until bgmVolumeControl clears fadeFlag.
		if( fadeFlag )
		{
			bgmVolumeControl( fadeRatio );
		}
	}

	private bool isFirstCompleteAllPart()
	{
		// Number of parts checked per area, in clearFlags row order; for example, row 3 checks
		// only its first three parts.
		int[] partCount = { 4, 4, 4, 3, 1 };
		UserSettings.MapQuiz	mapQuiz = SharedSettings.currentUser.mapQuiz;
		// Not a first full clear if any checked part is still LockedWithPuzzle.
		for( int i=0; i < partCount[(int)areaMode]; i++ )
		{
			if( mapQuiz.CategoryProgressStatus( clearFlags[(int)areaMode,i] )
			 == UserSettings.MapQuiz.ProgressStatus.LockedWithPuzzle
			) return false;
		}
		
		// Adds the area index to ASIA_CFP_ALL, so the per-area all-clear categories must follow it
		// in the same order as CountryArea.
		UserSettings.MapQuiz.ProgressCategory accomplishFlag =
			UserSettings.MapQuiz.ProgressCategory.ASIA_CFP_ALL + (int)areaMode;
		if( mapQuiz.CategoryProgressStatus( accomplishFlag )
		 == UserSettings.MapQuiz.ProgressStatus.Accomplished
		) return false;
		
		// Marking the area here makes any later call return false, so each area yields true at
		// most once.
		mapQuiz.ChangeCategoryProgress(
			accomplishFlag,
			UserSettings.MapQuiz.ProgressStatus.Accomplished
		);
		SharedSettings.currentUser.Synchronize();
		
		return true;
	}
	
	private	void	gotoImagePhotoEvent()
	{
		// isEndScene keeps a repeated button message from starting the event twice.
		if( !isEndScene )
		{
			ImagePhoto.ImagePhotoEventLoader.startEvent(
				ImagePhoto.ImagePhotoEventLoader.startingMode.photographing,
				areaMode,
				areaPart
			);
			isEndScene = true;
		}
	}
	private	void	gotoImagePhotoEventAndStamp()
	{
		if( !isEndScene )
		{
			ImagePhoto.ImagePhotoEventLoader.startEvent(
				ImagePhoto.ImagePhotoEventLoader.startingMode.photographing_stamp,
				areaMode,
				areaPart
			);
			isEndScene = true;
		}
	}
	
	// spline color control. シェイプのスプラインだけ取れる
	private	void	setMapPieceColor(string countryCode, Color color)
	{
		// Pieces are looked up by country code under the instantiated mapBase/Pieces object.
		mapPieceObject = _mapBaseObject.transform.FindChild("Pieces/"+countryCode).gameObject;
		MapCommonControls.setSplineColor(mapPieceObject, color);
	}
	
	// TWEEN CONTROL
	private string tweensEnd(UITweener id)
	{
		// Called as the tweens' finish message; it records which object's tween ended so the
		// states can tell waits apart.
		tweenEndFlag = true;
		finishedTweenName = id.transform.name;
		return finishedTweenName;
	}
	private void setScreenFader(float _alpha)
	{
		// Tints only the first MeshRenderer on FaderCurtain, black at the given alpha.
		MR[0].material.color = new Color(0,0,0,_alpha);
	}
	
	// BGM音量処理
	private	void	bgmVolumeControl(float ratio)
	{
		// The volume moves by fadeRatio per second, and the sign of ratio picks which limit is
		// checked; for example, with a default of 1.0 and a threshold of 0.2, ducking takes 0.8
		// seconds.
		bgmVol += fadeRatio*Time.deltaTime;
		if( Mathf.Sign(ratio) >= 0 )
		{
			if( bgmVol >= defaultBgmVol )
			{
				bgmVol = defaultBgmVol;
				fadeFlag = false;
			}
		}
		else
		{
			// voiceOK is raised only when the ducked floor is reached.
			if( bgmVol <= defaultBgmVol*vMinThreshold )
			{
				bgmVol = defaultBgmVol*vMinThreshold;
				fadeFlag = false;
				voiceOK = true;
			}
		}
		gameBGMObject.audio.volume = bgmVol;
	}
	
	//	国の抽出と表示とボタン表示
	private void setQuestionCountry( string countryCode )
	{
		#region Map設定
		mapPieceObject = _mapBaseObject.transform.FindChild("Pieces/"+countryCode).gameObject;
		// Only x and y follow the piece; z is set from the zoom below.
		targetPos.x = mapPieceObject.transform.position.x;
		targetPos.y = mapPieceObject.transform.position.y;
		MapCommonControls.setSplineColor(mapPieceObject, selectedCountryColor);
		mapPieceObjectSize = MapCommonControls.GetMeshSize(mapPieceObject);
		#endregion
		#region Zoom値はハードコーディング
		// Argoの射影に合うようにズームの上限下限で値を強制する
		float sizeLocalValue = Mathf.Abs(mapPieceObjectSize.x)+Mathf.Abs(mapPieceObjectSize.y);
		// 0.8-10に制限する
		float zlevel = 800.0f / sizeLocalValue;	// zoom fix target
		zlevel = (zlevel < 0.8f)? 0.8f: ((zlevel > 10.0f)? 10.0f: zlevel);
		targetPos.z = -624/zlevel;
		targetPos.z = (targetPos.z>-60.0f)? -60.0f: targetPos.z;
		#endregion
		#region 回答項目作成
		answerSelectCode = new string[3];
		// Two false flags plus a true inserted at a random index from 0 to 2 give exactly one
		// correct button at a uniform position.
		isCorrectChoice = new List<bool>(){false,false};
		int randomIndex = Random.Range(0,3);
		isCorrectChoice.Insert(randomIndex, true);
		// Wrong choices come from this part's countries minus the asked one and are removed as
		// they are used, so the two distractors differ; the part needs at least three countries.
		_tempArray = new List<string>(countryCodeList);
		_tempArray.Remove(nowCountryCode);
		for( int loop=0; loop<3; loop++ )
		{
			if( isCorrectChoice[loop] == true )
			{
				answerSelectCode[loop] = nowCountryCode;
			}
			else
			{
				randomIndex = Random.Range(0,_tempArray.Count);
				answerSelectCode[loop] = _tempArray[randomIndex];
				_tempArray.Remove(answerSelectCode[loop]);
			}
		}
		#endregion
		#region 回答の選択肢の国名音声
		// The clip path is Sound/CountryName/<Lang>/<country code>.
		AudioClip countryNameClip = ResourcesEx.Load("Sound/CountryName/"+Lang+"/"+nowCountryCode) as AudioClip;
		
		countryNameSound.audio.clip = countryNameClip;
		
		Country _country = new Country(0, 0, 0, string.Empty, 0.0f, 0.0f, Vector3.zero);
		for( int i=0; i<3; i++ )
		{
			_country = CountriesInfo.SharedInstance.GetCountryWithCode(answerSelectCode[i]);
			_answerLabel[i].text = _country.countryName;
			// Example: with a base scale of 48 and a printed width of 20, the scaled width is 960;
			// if lineWidth is 600, the scale becomes 48*600/960 = 30.
			Vector2 printedSize = _answerLabel[i].font.CalculatePrintedSize(_country.countryName, true, UIFont.SymbolStyle.Colored);	// true でエンコードしないの注意
			float scaledWidth = _selectLabelbaseScale*printedSize.x;
			float lineWidth = _answerLabel[i].lineWidth;
			if( scaledWidth > lineWidth )
			{
				float fittedScale = _selectLabelbaseScale*lineWidth/scaledWidth;
				answerLabel[i].transform.localScale = new Vector2(fittedScale,fittedScale);
			}
			else
			{
				answerLabel[i].transform.localScale = new Vector2(_selectLabelbaseScale, _selectLabelbaseScale);
			}
		}
		#endregion
		// カメラ設定
		setTweenPosition( _mainCameraObject, 1.0f, targetPos );
		// 回答パネル設定
		setDefaultTweenPosition( _selectButtonObjectSrc, 0 );
	}
	
	//	Tween系の関数
	private void setDefaultTweenScale(GameObject go){
		// Each helper clears tweenEndFlag before playing, so a waiting state only sees completions
		// after its tween starts; calling Reset right after Play restarts the tween from its
		// beginning.
		tweenEndFlag = false;
		var param = go.GetComponent<TweenScale>();
		param.eventReceiver = _sceneManageObject;
		param.callWhenFinished = "tweensEnd";
		param.Play( true );
		param.Reset();
	}
	private	void setTweenScale(GameObject go, float sec, Vector3 tscale){
		tweenEndFlag = false;
		var param = go.GetComponent<TweenScale>();
		param.eventReceiver = _sceneManageObject;
		param.callWhenFinished = "tweensEnd";
		param.scale = tscale;
		param.duration = sec;
		param.Play( true );
		param.Reset();
	}
	/// <summary>
	/// i selects which of the object's TweenPosition components to play.
	/// </summary>
	private void setDefaultTweenPosition(GameObject go, int i){
		tweenEndFlag = false;
		TweenPosition[] param = go.GetComponents<TweenPosition>();
		param[i].eventReceiver = _sceneManageObject;
		param[i].callWhenFinished = "tweensEnd";
		param[i].Play( true );
		param[i].Reset();
	}
	private	void setTweenPosition(GameObject go, float sec, Vector3 tpos){
		tweenEndFlag = false;
		var param = go.GetComponent<TweenPosition>();
		param.eventReceiver = _sceneManageObject;
		param.callWhenFinished = "tweensEnd";
		// Tweens from the current local position, so a move starts wherever the object is.
		param.from = go.transform.localPosition;
		param.to = tpos;
		param.duration = sec;
		param.Play( true );
		param.Reset();
	}

	// ゲームオブジェクトへの参照設定
	private void	initObjectSetting()
	{
		#region Map State
		this._mapBaseObject = GameObject.Find("mapBase");
		// Instantiates the area's pieces under mapBase and names them "Pieces", the name every
		// piece lookup relies on.
		GameObject pieces = (GameObject)Object.Instantiate(ResourcesEx.Load(mapPieceObjectPath[(int)areaMode]));
		
		pieces.transform.parent = this._mapBaseObject.transform;
		pieces.transform.name = "Pieces";

		// Layered Cam Target Position
		this._defaultCameraTop			= GameObject.Find("mainCameraTopPosition").GetComponent<Transform>();
		this._africaCameraTop			= GameObject.Find("mainCameraAfricaStartPosition").GetComponent<Transform>();
		this._americaCameraTop			= GameObject.Find("mainCameraAmericaStartPosition").GetComponent<Transform>();
		this._asiaCameraTop				= GameObject.Find("mainCameraAsiaStartPosition").GetComponent<Transform>();
		this._europeCameraTop			= GameObject.Find("mainCameraEuropeStartPosition").GetComponent<Transform>();
		this._oceaniaCameraTop			= GameObject.Find("mainCameraOceaniaStartPosition").GetComponent<Transform>();

		// Ordered by CountryArea index for initQuizMode; the default top position is the last
		// entry.
		this._targetDefaultTransform	= new Transform[]{ this._asiaCameraTop, this._europeCameraTop, this._africaCameraTop, this._americaCameraTop, this._oceaniaCameraTop, this._defaultCameraTop};
		// Set Cam Position
		this._mainCameraObject		= GameObject.FindWithTag("MainCamera");

		// Set Scene Manage
		this._sceneManageObject		= GameObject.Find("Scene Manager");
		#endregion

		#region 2D area
		this._2DCamera = GameObject.Find("2DCamera").GetComponent<Camera>();
		this.backButtonObject = GameObject.Find("2D/Controls/BackButton");

		GameObject	faderCurtain = GameObject.Find("2D/FaderCurtain");
		this.MR = faderCurtain.GetComponents<MeshRenderer>();
		#endregion
		#region Answer
		this._selectButtonObjectSrc = GameObject.Find("Selection");
		Transform selectionTransform = this._selectButtonObjectSrc.transform;
		
		this.answerLabel = new GameObject[3];
		this._answerLabel = new UILabel[3];
		
		this.answerButtonObject = new GameObject[3];
		for( int i=0; i<3; i++ )
		{
			this.answerButtonObject[i] = _selectButtonObjectSrc.transform.FindChild("SelectButton"+i).gameObject;
			this.answerLabel[i] = this.answerButtonObject[i].transform.FindChild("SelectLabel").gameObject;
			this._answerLabel[i] =  this.answerLabel[i].GetComponent<UILabel>();
		}
		
		// object required instance.
		GameObject goMaru   = GameObject.Find("ansSignMaru");
		// The circle is copied from the scene template and parented under Selection, so it moves
		// with the answer panel.
		this.answerMaruObject = (GameObject)Object.Instantiate(goMaru);
		this.answerMaruObject.transform.parent = selectionTransform;

		GameObject goBatsu = GameObject.Find("ansSignBatsu");
		// Two crosses, one for each wrong choice.
		this.answerBatsuObject = new GameObject[2];		// グループ値も配置できる仕立てにする
		for( int i=0;i<2;i++ )
		{
			this.answerBatsuObject[i] = (GameObject)Object.Instantiate(goBatsu);
			this.answerBatsuObject[i].transform.parent = selectionTransform;
			this.answerBatsuObject[i].transform.name = "ansSignBatsu"+i;
		}
		#endregion
		#region Start

			string startTextPath = "BillboardText/StartTxt"+Lang;
		this.startBoard = GameObject.Find("2D/StartBoard");
		GameObject goStart = (GameObject)Object.Instantiate(ResourcesEx.Load(startTextPath));
		goStart.transform.parent = this.startBoard.transform;
		goStart.transform.localPosition = Vector3.zero;
		
		#endregion
		#region 背景のニコイチ

		// スプライン移しが他の国への感染を防ぐため
		GameObject	seaObject = _mapBaseObject.transform.FindChild("sea").gameObject;
		// Makes the sea spline fully transparent.
		MapCommonControls.setSplineAlpha(seaObject,0.0f);
		// カメラの初期位置設定
		_mainCameraObject.transform.localPosition = this._defaultCameraTop.position;
		
		// ゲームＢＧＭ親子検索（音量調整・フェーダ）
		this.gameBGMObject = GameObject.Find("gameBGM");
		
		// Audio source whose clip setQuestionCountry swaps per question.
		this.countryNameSound = GameObject.Find("Selection/countryName");
		
		#region 2Dオフセット
		int sw = Screen.width;
		int sh = Screen.height;
		// This is half the screen width in a 960-high virtual space. For example, 1136x640 gives 852,
		// so x = 60-852 = -792.
		float halfScreenWidth = sw*(480.0f/sh);
		
		Vector3 tv = backButtonObject.transform.localPosition;
		tv.x = 60.0f-halfScreenWidth;
		backButtonObject.transform.localPosition = tv;
		#endregion
		#endregion
	}

	// 情報の初期化
	private void	initQuizMode(CountryArea _areaMode, int _part)
	{
		// Depth that setQuestionCountry's zoom formula also divides from.
		_targetPos.z = -624;	// Argoの射影に合うようにズームの上限下限で値を強制する
		maxQuizCounter = 0;
		// Visits every area and parts 1–4, but only the chosen area does any work: every piece
		// there is whitened, and only the chosen part builds the question list.
		for( int i=0; i<=(int)CountryArea.Oceania; i++ )
		{
			for( int j=1;j<=4;j++ )
			{
				countryList = CountriesInfo.SharedInstance.GetCountriesWithArea((CountryArea)i, j, false);
				if( i == (int)_areaMode )
				{
					listCountMax = 0;
					if( j == _part )
					{
						int[] countryNumberList = new int[countryList.Count];
						string[] countryCodeListTmp = new string[countryList.Count];
						
						for( int k=0; k<countryList.Count; k++ )
						{
							// Only countries with isPieceExists become questions.
							if( countryList[k].isPieceExists )
							{
								countryNumberList[listCountMax] = listCountMax;
								countryCodeListTmp[listCountMax] = countryList[k].countryCode;
								
								setMapPieceColor( countryCodeListTmp[listCountMax], new Color(1,1,1,1) );	// Eyes Guard
								
								listCountMax++;
							}
						}
						
						partCountLimit = listCountMax;

						// shuffle array
						countryCodeList = new string[partCountLimit];
						System.Random	random = new System.Random();
						int n;
						// Fisher–Yates shuffle of indices; for example, with 3 entries it swaps
						// index 2 with a random index 0–2, then index 1 with 0–1.
						for( n=partCountLimit; n>1; )
						{
							n--;
							int k    = random.Next(n+1);
							int temp = countryNumberList[k];
							countryNumberList[k] = countryNumberList[n];
							countryNumberList[n] = temp;
						}
						
						countryCodeList = new string[partCountLimit];
						resultStatus    = new bool[partCountLimit];
						for( int k=0; k<partCountLimit; k++ )
						{
							// Maps the shuffled indices to codes, so countryCodeList is a random
							// order of the part's countries.
							countryCodeList[k] = countryCodeListTmp[countryNumberList[k]];
						}
						
						// One medal slot per question.
						ClearMedalAction.InitMedals(partCountLimit);
					}
					else
					{
						for( int k=0; k<countryList.Count; k++ )
						{
							if( countryList[k].isPieceExists )
							{
								setMapPieceColor( countryList[k].countryCode, new Color(1,1,1,1) );	// Eyes Guard
								
								listCountMax++;
							}
						}
					}
					
					maxQuizCounter += listCountMax;
				}
			}
		}
		
		// The area's start position, used again when each answer ends in state 6.
		this._defaultTargetPos = this._targetDefaultTransform[(int)_areaMode].position;
		setTweenPosition( this._mainCameraObject, 2.0f, this._defaultTargetPos );
		
		// State 10 waits for the camera tween just started.
		this.quizClearProc     = 10;
		this.questionIndex     = 0;
		
		this.areaClear         = false;
		
		this.setScreenFader(0);
		
		// Captures the BGM's current volume as the fade's upper bound.
		this.defaultBgmVol     = this.gameBGMObject.audio.volume;
		this.bgmVol            = this.defaultBgmVol;
	}
}
