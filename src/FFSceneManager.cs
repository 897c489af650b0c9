/*
 * Runs the flag-card scene with two FFCountryFlagDialog objects that swap between main (shown) and
 * sub (next or previous country). Awake takes area and part from FFContext and subscribes to both
 * cards; Start shows the start dialog over a dimmed fader, and StartGame loads the countries and
 * shows the first card. Update turns drags into manual slides when autoMotion is off.
 * DidAppearDialog, called by whichever card has just appeared, swaps the roles, moves the country
 * index, schedules AutoDisappear in auto mode and, on reaching the last country going forward in
 * auto mode, fades out and then shows the end dialog.
 */
using UnityEngine;

public class FFSceneManager : MonoBehaviour {

	enum InputState {
		None,
		Dragging,
	}

	#region Inspector
	[SerializeField]
	private CountryArea countryArea;
	[SerializeField]
	private int part = 1;
	[SerializeField]
	private float showingTime = 2.0f;
	[SerializeField]
	private float slideStartLength = 0.2f;
	#endregion


	private FFCountries _countries = new FFCountries();
	private FFCountryFlagDialog[] _flagDlg = new FFCountryFlagDialog[2];
	private FFCountryFlagDialog _flagMainDlg;
	private FFCountryFlagDialog _flagSubDlg;
	private bool _enableDragging;
	private InputState _inputState;

	private Vector3 _startPosWorld;

	private UserSettings.FlagFlash userConfig {
		get {
			return SharedSettings.currentUser.flagFlash;
		}
	}

	#region Public Function Method

	#endregion

	#region Unity Method
	void Awake() {
		CountriesInfo.SharedInstance.SetLanguageFromSettings();
		Localization.instance.currentLanguage = SharedSettings.common.language.ToString();

		countryArea = FFContext.area;
		part   = FFContext.part;

		Initialize();
	}

	// Use this for initialization
	void Start () {
		FFSceneObject.Camera2D.gameObject.SetActive(true);
		ShowStartDialog();

	}
	
	// Update is called once per frame
	void Update () {
		// Drags are ignored in auto mode and while a slide is running; DidAppearDialog sets
		// _enableDragging back to true.
		if (userConfig.autoMotion || !_enableDragging) return;

		Vector3 currentPostion = ToWorldPostion(Input.mousePosition);

		if (Input.GetMouseButton(0)
		    && Input.touchCount <= 1) {

			if (_inputState == InputState.None) {
				_flagMainDlg.StartDrag(currentPostion);
				_inputState = InputState.Dragging;

			} else if (_inputState == InputState.Dragging) {
				// Negative length means dragging toward the next country (it leads to a
				// right-to-left slide with NextCountry), positive toward the previous one.
				float length = _flagMainDlg.Dragging(currentPostion);

				bool allowManualSlide = true;
				if (0f < length && !_countries.IsExistPrevCountry()) { allowManualSlide = false; }

				// At the last country a forward drag is blocked and shows the alert, while a
				// backward drag hides it.
				if (!_countries.IsExistNextCountry() ) {
					if (length < 0f ) { 
						allowManualSlide = false;
						ShowLastCountryAlert(true);
					}
					if (0f < length) { ShowLastCountryAlert(false); }
				}
				
				// Example: slideStartLength 0.2 and length -0.25 starts a right-to-left slide to
				// the next country.
				if (slideStartLength <= Mathf.Abs(length) && allowManualSlide) {
					StartManualSlideDailog(length < 0f);
				}
			}
		} else if (_inputState == InputState.Dragging) {
			_inputState = InputState.None;
			_flagMainDlg.FinishDrag(currentPostion);
		}

	}
	#endregion

	#region Private Method
	/// <summary>
	/// Only when the sub card has appeared do the roles swap and the index move by one; a main card
	/// appearing (as after StartGame) changes neither.
	/// </summary>
	void DidAppearDialog(FFCountryFlagDialog dlg, bool fromRtoL) {
		float soundLength = dlg.CountryNameSoundLength();
		if (dlg == _flagSubDlg) {
			// next
			_flagSubDlg = _flagMainDlg;
			_flagMainDlg = dlg;
			_countries.Progress( fromRtoL ? 1 : -1 );
		}

		if (userConfig.autoMotion && _countries.IsExistNextCountry()) {
			// start auto disapper
			float delay = Mathf.Max( soundLength, showingTime * userConfig.cardSpeedScale - (userConfig.cardSpeedScale - 1f) );
			Invoke("AutoDisappear", delay);
		}

		_enableDragging = true;
		_inputState = InputState.None;

		if (fromRtoL && !_countries.IsExistNextCountry() && userConfig.autoMotion) {
			// fade out
			FFFaderScreen screen = FFSceneObject.FaderScreen().GetComponent<FFFaderScreen>();
			if (screen) {
				screen.StartFade(Color.black, 0f, 0.75f, 1f, 0.5f);
				// ShowStartDialog removes this subscription before the next round, so repeated
				// games do not stack ShowEndDialog calls.
				screen.OnFinish += ShowEndDialog;
			}
		}
	}

	void AutoDisappear() {
		_enableDragging = false;
		_flagSubDlg.SetCountry(_countries.NextCountry);
		_flagMainDlg.Disapper(true);
		_flagSubDlg.Appear(true);
	}

	void StartManualSlideDailog(bool fromRtoL = true) {
		DebugUtil.Log("start manual slide");

		_enableDragging = false;

		if (fromRtoL) {
			_flagSubDlg.SetCountry(_countries.NextCountry);
		} else {
			_flagSubDlg.SetCountry(_countries.PrevCountry);
		}
		
		_flagMainDlg.Disapper(fromRtoL);
		_flagSubDlg.Appear(fromRtoL);
	}
	
	
	void ShowStartDialog() {
		FFFaderScreen screen = FFSceneObject.FaderScreen().GetComponent<FFFaderScreen>();
		screen.OnFinish -= ShowEndDialog; 
		screen.StartFade(Color.black, 0.75f, 0.75f, 1f, 0f);

		MessageDialog msgDlg = FFSceneObject.StartDlg().GetComponent<MessageDialog>();
		// Declared null first so the anonymous method can refer to itself and unsubscribe after
		// its one call.
		MessageDialog.OnFinishedDisapareHandler handler = null;
		msgDlg.onFinishedDisapearHandler += handler = delegate(MessageDialog dlgMsg) {
			dlgMsg.onFinishedDisapearHandler -= handler;
			// Only ClickID 1 starts the game; any other choice leaves the dialog closed without
			// starting.
			if (dlgMsg.ClickID == 1) {
				TweenPosition tweenPosition = FFSceneObject.StartDlg().GetComponent<TweenPosition>();
				tweenPosition.Reset();
				StartGame ();
			}
		};
		msgDlg.ShowDialog();
	}
	
	void ShowEndDialog() {
		MessageDialog msgDlg = FFSceneObject.EndDlg().GetComponent<MessageDialog>();
		MessageDialog.OnFinishedDisapareHandler handler = null;
		msgDlg.onFinishedDisapearHandler += handler = delegate(MessageDialog dlgMsg) {
			dlgMsg.onFinishedDisapearHandler -= handler;
			// ClickID 0 goes back to the start dialog, 2 loads the previous scene from history,
			// and any other ID does nothing.
			switch (dlgMsg.ClickID) {
			case 0:
				ShowStartDialog();
				break;
			case 2:
				SceneChange.GetGlobalThisComponent().StartLoadLevelWithPopHistory();
				break;
			}
		};
		msgDlg.ShowDialog();
	}

	void ShowLastCountryAlert(bool bShow) {
		FFSceneObject.Kokkie().SetActive(bShow);
	}

	void Initialize() {
		_enableDragging = false;
		_inputState = InputState.None;

		for (int i = 0; i < 2; ++i) {
			_flagDlg[i] = FFSceneObject.CountryFlagDialog(i).GetComponent<FFCountryFlagDialog>();
			_flagDlg[i].didAppearDelegate += new FFCountryFlagDialog.DidAppearDelegate(DidAppearDialog);
		}
	}
	
	void StartGame () {
		// The third argument is the negation of isRandomOrder.
		_countries.Initialize(countryArea, part, !userConfig.isRandomOrder);
		
		FFSceneObject.FaderScreen().SetActive(false);
		
		_enableDragging = false;
		_inputState = InputState.None;
		
		// Both cards are reset and card 0 is always main at the start, whatever roles the previous
		// round left.
		_flagMainDlg = _flagDlg[0];
		_flagSubDlg  = _flagDlg[1];
		
		_flagMainDlg.Reset();
		_flagSubDlg.Reset();
		
		_countries.CurrentIndex = 0;

		_flagMainDlg.SetCountry(_countries.CurrentCountry);
		_flagSubDlg.SetCountry(_countries.NextCountry);
		
		_flagMainDlg.Appear(true);
	}

	Vector3 ToWorldPostion(Vector3 pos) {
		// The screen point gets the main card's depth so the world point lies in the card's plane.
		pos.z = _flagMainDlg.transform.position.z;
		return FFSceneObject.Camera2D.ScreenToWorldPoint(pos);
	}

	#endregion
}
