/*
 * Shows the feedback after a quiz answer. StartAction marks the choice correct or incorrect by
 * countryNumber, plays the answer sound and then the correct country's name, puts a sign prefab on
 * each selection and shows the matching result board. DoAction replays the board's tweens, waits
 * _duration real seconds and calls OnFinishAction, which removes the signs, raises OnFinish and
 * hides the boards. Awake builds the two language-specific result boards from resources under
 * "2D/ResultBoard".
 */
using UnityEngine;
using System.Collections;

using System;

public class FQAnswerAction : MonoBehaviour {

	#region Event Delegate
	public delegate void EventHandler();
	private event EventHandler _eventFinish;
	public event EventHandler OnFinish { add { _eventFinish += value; } remove { _eventFinish -= value; } }
	#endregion

	[SerializeField]
	private float _duration = 1f;

	[SerializeField]
	private Vector3 _answerSignPos = new Vector3(0f, 0f, -0.5f);

	[SerializeField]
	private GameObject[] _prefAnswerSign;

	/// <summary>
	/// One sign per selection; Reset asserts the selection count equals this length of 3.
	/// </summary>
	private GameObject[] _answerSigns = new GameObject[3];
	/// <summary>
	/// Indexed by (int)_answerType, in the order Awake builds them: the correct text first, then
	/// the incorrect one.
	/// </summary>
	private GameObject[] _boardResult = new GameObject[2];

	private FQAnswerType _answerType;
	private AudioClip _correctCountryNameSound;

	#region Class Property
	/// <summary>
	/// Loaded on first use and shared by all instances, in the same index order as _answerType.
	/// </summary>
	private static AudioClip[] _sndAnswer = null;
	private static AudioClip[] AnswerSounds {
		get {
			if (_sndAnswer == null) {
				_sndAnswer = new AudioClip[2] {
					ResourcesEx.Load("Sound/Effect/pinpon") as AudioClip,
					ResourcesEx.Load("Sound/Effect/buu") as AudioClip
				};
			}
			return _sndAnswer;
		}
	}
	#endregion

	void Awake() {
		string langID = SharedSettings.common.languageCode;
		// The resource names end with the current language code, so each language needs its own
		// text resources.
		string[] answerResourceName = new string[] { "BillboardText/CorrectTxt"+langID, "BillboardText/IncorrectTxt"+langID};
		GameObject resultBoard = GameObject.Find("2D/ResultBoard");
		Transform tweenTemplate = resultBoard.transform.FindChild("ResultTextTween");
		for(int i = 0; i < answerResourceName.Length; ++i){
			_boardResult[i] = Instantiate(ResourcesEx.Load(answerResourceName[i])) as GameObject;
			_boardResult[i].SetActive(false);
			_boardResult[i].transform.parent = resultBoard.transform;
			_boardResult[i].layer = resultBoard.layer;

			TweenAlpha alpha = _boardResult[i].AddComponent<TweenAlpha>();
			// The added tweens take their settings from the template child so DoAction can replay
			// them.
			TweenUtility.CopyAlphaTween(ref alpha, tweenTemplate.GetComponent<TweenAlpha>());
			TweenPosition position = _boardResult[i].AddComponent<TweenPosition>();
			TweenUtility.CopyPositionTween(ref position, tweenTemplate.GetComponent<TweenPosition>());
		}
	}

	void Update () {
	
	}

	#region Public Function Method
	public void StartAction(Country country, FQSelection selected, FQSelection[] selections) {
		Reset(country, selected, selections);

		// Restarting cancels a running action, so only one timer can finish it.
		StopAllCoroutines();
		StartCoroutine(DoAction(_duration, 0f));
	}
	#endregion

	#region Private Method
	void Reset(Country country, FQSelection selected, FQSelection[] selections) {
		_answerType = (selected.Country.countryNumber == country.countryNumber) ? FQAnswerType.Correct : FQAnswerType.Incorrect;
		int idx = (int)_answerType;
		AudioClip answerSound = AnswerSounds[ idx ];
		// The country name is scheduled only when the answer sound is loaded and ready, and it is
		// delayed by that sound's length so the two do not overlap.
		if (answerSound && answerSound.isReadyToPlay) {
			NGUITools.PlaySound(answerSound, 1f, 1f);
			_correctCountryNameSound = ResourcesEx.Load("Sound/CountryName/" +
			                                            SharedSettings.common.languageCode +
			                                            "/" + country.countryCode) as AudioClip;
			Invoke("ReadCorrectCountryName", answerSound.length);
		}
		DebugUtil.Assert (_answerSigns.Length == selections.Length);
		for (int i = 0; i < selections.Length; ++i) {
			// Prefab 0 goes on the selection whose country matches the correct one, prefab 1 on
			// every other selection.
			GameObject go = Instantiate((selections[i].Country.countryNumber == country.countryNumber) ? _prefAnswerSign[0] : _prefAnswerSign[1]) as GameObject;
			go.transform.parent = selections[i].gameObject.transform;
			go.transform.localPosition = _answerSignPos;
			go.transform.localScale = Vector3.one;
			// A sign left by an answer whose action was cut short is destroyed here.
			if (_answerSigns[i]) {
				Destroy(_answerSigns[i]);
			}
			_answerSigns[i] = go;
		}

		DebugUtil.Assert ( (_boardResult.Length > idx) );
		foreach(GameObject board in _boardResult){
			board.SetActive(false);
		}
		// Only the board for this answer stays active, placed at the sign offset.
		_boardResult[idx].SetActive(true);
		_boardResult[idx].transform.localPosition = _answerSignPos;
		_boardResult[idx].transform.localScale = Vector3.one;
	}

	private void ReadCorrectCountryName() {
		if (_correctCountryNameSound && _correctCountryNameSound.isReadyToPlay) {
			NGUITools.PlaySound(_correctCountryNameSound, 1f, 1f);
		}
	}

	void OnFinishAction() {
		for (int i = 0; i < _answerSigns.Length; ++i) {
			if (_answerSigns[i]) {
				Destroy(_answerSigns[i]);
				_answerSigns[i] = null;
			}
		}
		// Listeners run after the signs are gone but while the result board is still active.
		_eventFinish.Invoke();

		foreach(GameObject go in _boardResult){
			go.SetActive(false);
		}
	}

	IEnumerator DoAction (float duration, float delay = 0f) {
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}

		float startTime = Time.realtimeSinceStartup;
		TweenUtility.Replay (_boardResult[(int)_answerType].GetComponent<TweenAlpha>(), true);
		TweenUtility.Replay (_boardResult[(int)_answerType].GetComponent<TweenPosition>(), true);

		while (true) {
			// Example: _duration 1 ends the wait on the first frame at least 1 real second after
			// the tweens started.
			float t = (Time.realtimeSinceStartup - startTime) / duration;
			if (t >= 1f) break;
			yield return null;
		}

		OnFinishAction();

		yield break;
	}
	#endregion
}
