/*
 * Controls a row of up to 15 medal slots named ClearMedal0 to ClearMedal14, plus a guide marker.
 * MedalCount shows the first N slots, SetResult switches on the result child of slot i, and
 * MoveGuide tweens the guide from its slot to the next.
 */
using UnityEngine;

public class FQClearMedal : MonoBehaviour {

	const int MAX_MEDAL_COUNT = 15;

	public int MedalCount {
		get {
			return _medalCount;
		}
		set {
			// Example: value 5 activates slots 0 to 4 and hides 5 to 14.
			DebugUtil.Assert (value <= MAX_MEDAL_COUNT);
			for (int i = 0; i < MAX_MEDAL_COUNT; ++i) {
				GameObject go = transform.Find("ClearMedal" + i).gameObject;
				go.SetActive(i < value);
			}
			_medalCount = value;
		}
	}

	public void SetResult(int i, FQAnswerType medalType) {
		if (i < MedalCount) {
			// The path is the slot name, a slash, then "ClearMedal" plus the answer type's name;
			// an index at or past MedalCount is ignored.
			GameObject go = transform.Find("ClearMedal" + i + "/ClearMedal" + medalType.ToString()).gameObject;
			go.SetActive(true);
		}
	}

	public void MoveGuide() {
		// The guide stops at the last visible slot; only the x coordinate is tweened.
		if (_guidePosition < MedalCount - 1) {
			Transform st = transform.Find ("ClearMedal" + _guidePosition);
			Transform en = transform.Find ("ClearMedal" + (_guidePosition + 1));

			_guidMoveTween.from.x = st.localPosition.x;
			_guidMoveTween.to.x = en.localPosition.x;

			_guidMoveTween.Reset();
			_guidMoveTween.Play(true);

			_guidePosition++;
		}
	}

	int _medalCount = 0;

	int _guidePosition = 0;
	TweenPosition _guidMoveTween;

	void Awake () {
		_guidMoveTween = transform.Find("ClearMedalGide").GetComponent<TweenPosition>();

	}

	void Start () {
	}

}
