/*
 * Shows a quiz result panel with one medal slot per question, up to fourteen. ShowDialog works out
 * whether each question gets a good or a bad medal, picks the result message, hides everything
 * meant to appear later, and starts the slide-in tween. OnAppeared then turns on the result text
 * and the chosen medals and plays their scale tweens. ShowDialog must run first, because
 * OnAppeared reads _medals, _resultTxt and _correctCount from it.
 */
using UnityEngine;
using System;

public class ResultDialog : MonoBehaviour {

	/// <summary>
	/// ShowDialog looks up children ClearMedal0 through ClearMedal13, so the prefab needs this many
	/// slots.
	/// </summary>
	private const int MAX_MEDAL_COUNT = 14;

	Transform _resultTxt;
	Transform[] _medals;

	private int _correctCount;

	private Transform ResultTextLabel {
		get { return transform.FindChild ("AllCorrectTxt/ResultTextLabel"); }
	}

	private Transform AllCorrectTexJP {
		get { return transform.FindChild ("AllCorrectTxt/AllCorrectTxtJP"); }
	}
	
	private Transform AllCorrectTexEN {
		get { return transform.FindChild ("AllCorrectTxt/AllCorrectTxtEN"); }
	}

	private Transform ResultTitleJP {
		get { return transform.FindChild ("ResultTitleJP"); }
	}

	private Transform ResultTitleEN {
		get { return transform.FindChild ("ResultTitleEN"); }
	}

	[SerializeField]
	private Transform _confettiParticle;


	private Transform Confetti {
		get {
			// Uses the particle assigned in the inspector when set, and otherwise searches for a
			// child by name; ShowConfetti skips it when neither exists.
			if (_confettiParticle) {
				return _confettiParticle;
			}
			return transform.FindChild ("Kamifubuki Particle");
		}
	}

	// Use this for initialization
	void Awake () {

		ShowConfetti(false);
	}
	
	void Start () {
	
	}

	void Update() {
	}

	/// <summary>
	/// resultFunc(i) reports whether question i was answered correctly, for i from 0 to
	/// countQuestion - 1.
	/// </summary>
	public void ShowDialog(int countQuestion, Func<int, bool> resultFunc, SystemLanguage lang = SystemLanguage.Japanese) {
		
		DebugUtil.Assert (countQuestion <= MAX_MEDAL_COUNT);

		_medals = new Transform[countQuestion];

		_correctCount = 0;

		bool isAllCorrect = true;

		// All fourteen slots are processed. Slots past countQuestion hide their back, and the good
		// and bad medals are hidden in every slot. The chosen medal is only stored in _medals for
		// OnAppeared to show. With countQuestion of 0, nothing clears isAllCorrect, so the
		// all-correct branch runs.
		for (int i=0; i<MAX_MEDAL_COUNT; ++i) {
			Transform trBack = transform.FindChild("ClearMedal" + i + "/ClearMedalBack");
			Transform trBad = transform.FindChild("ClearMedal" + i + "/ClearMedalBad");
			Transform trGood = transform.FindChild("ClearMedal" + i + "/ClearMedalGood");
			if (i >= countQuestion) {
				trBack.gameObject.SetActive(false);
			} else {
				trBack.gameObject.SetActive(true);
				if (resultFunc(i) == true) {
					++_correctCount;
					_medals[i] = trGood;
				} else {
					isAllCorrect = false;
					_medals[i] = trBad;
				}
			}
			trBad.gameObject.SetActive(false);
			trGood.gameObject.SetActive(false);
		}

		ResultTitleJP.gameObject.SetActive (lang == SystemLanguage.Japanese);
		ResultTitleEN.gameObject.SetActive (lang != SystemLanguage.Japanese);

		_resultTxt = null;

		ResultTextLabel.gameObject.SetActive (!isAllCorrect);
		AllCorrectTexJP.gameObject.SetActive (isAllCorrect && lang == SystemLanguage.Japanese);
		AllCorrectTexEN.gameObject.SetActive (isAllCorrect && lang != SystemLanguage.Japanese);

		if (isAllCorrect) {
			_resultTxt = (lang == SystemLanguage.Japanese) ? AllCorrectTexJP : AllCorrectTexEN;
			audio.Play();
		} else {

			// Messages for zero and one correct answer need their own keys. Any other count takes
			// the message with {0} for the format in OnAppeared, set again on every showing.
			Transform textTransform = ResultTextLabel;

			//	正解数より表示メッセージ(数字を%dに置き換えたもの)を選択すること

			if (_correctCount == 0) {
				LabelUtility.UpdateLabelKey (textTransform, "RD_ResultMessageNoCorrect");
			} else if (_correctCount == 1) {
				LabelUtility.UpdateLabelKey (textTransform, "RD_ResultMessage1Correct");
			} else {
				LabelUtility.UpdateLabelKey (textTransform, "RD_ResultMessageNCorrect");
			}

			_resultTxt = textTransform;
		}

		// Hidden here; OnAppeared turns it on again.
		_resultTxt.gameObject.SetActive(false);
		
		StartAppearTween ();

		ShowConfetti (isAllCorrect);
	}

	protected void StartAppearTween() {

		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		Rect rect = cam.pixelRect;

		float centerX = (rect.xMin + rect.xMax) * 0.5f;
		float centerY = (rect.yMin + rect.yMax) * 0.5f;

		Vector3 pos = new Vector3( centerX, centerY, 0 );

		if (cam.orthographic) {
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
		}

		// Only z comes from the dialog's screen depth; after ScreenToWorldPoint, x and y are
		// replaced by the pixel center and the top of the camera rect.
		pos.z = cam.WorldToScreenPoint(transform.position).z;

		pos = cam.ScreenToWorldPoint(pos);
		pos.x = centerX;
		pos.y = rect.yMax;

		TweenPosition tween = GetComponent<TweenPosition>();
		// The start height is 2.2 times the rect top in pixels. For example, a rect from 0 to 768
		// gives 1689.6. The tween's to value is kept.
		tween.from.y = pos.y * 2.2f;
		tween.Reset();
		tween.Play(true);
	}

	void OnAppeared() {
		if (_resultTxt) {
			_resultTxt.gameObject.SetActive(true);

			TweenScale tween = _resultTxt.parent.GetComponent<TweenScale>();
			tween.Reset ();
			tween.Play (true);

			UILabel textLabel = _resultTxt.GetComponent<UILabel>();
			if (textLabel) {
				textLabel.text = string.Format(textLabel.text, _correctCount); // f.e) 3ばん だけ正解したね！
			}
		}
		// Only medals stored by ShowDialog are turned on, and the tween is skipped when a medal
		// has no TweenScale.
		foreach (Transform trMedal in _medals) {
			if (trMedal) {
				trMedal.gameObject.SetActive (true);
				TweenScale tween = trMedal.GetComponent<TweenScale>();
				if (tween) {
					tween.Reset ();
					tween.Play(true);
				}
			}
		}
	}

	private void ShowConfetti(bool bShow) {
		Transform tr = Confetti;
		if (tr) {
			tr.gameObject.SetActive(bShow);
		}
	}

}
