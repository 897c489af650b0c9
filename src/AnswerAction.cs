/*
 * Shows a correct or incorrect board for a given time and fades it out. Awake builds both boards,
 * hidden, under the scene's result board. The static dispResult needs Awake to have run first: it
 * picks a board, restarts the position tween and starts a manual alpha timer. Update then drives
 * the fade and hides the board when time is up.
 */
using UnityEngine;

public class AnswerAction : MonoBehaviour {

	private static GameObject[] _boardResult;
	private static GameObject resultBoard=null;
	private static TweenAlpha ta;
	private static bool taFlag;
	private static float taDeltaTime;
	private static GameObject resultBoardObj;

	private string Lang = "JP";

	// Use this for initialization
	void Awake () {
		Lang = Localization.instance.currentLanguage == "Japanese" ? "JP" : "EN";
		string[] objectNameArray = {	"BillboardText/CorrectTxt"+Lang,
										"BillboardText/IncorrectTxt"+Lang
			};
		// Index 0 is the correct board and index 1 the incorrect one, the order dispResult's rType
		// relies on.
		_boardResult = new GameObject[objectNameArray.Length];
		resultBoard = GameObject.Find ("2D/ResultBoard");
		
		for(int i=0; i<objectNameArray.Length; i++) {
			_boardResult[i] = GameObject.Instantiate(ResourcesEx.Load(objectNameArray[i])) as GameObject;
			_boardResult[i].SetActive(false);
			_boardResult[i].transform.parent = resultBoard.transform;
			_boardResult[i].transform.localPosition = Vector3.zero;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (taFlag) {    //フラグの読み込み
			taDeltaTime += Time.deltaTime;   //加算していく
			
			// Only the TweenAlpha curve is read, and the result is written to the shown board's
			// UIPanel; e.g. duration 2 with 1.5 s elapsed evaluates the curve at 0.75.
			float ta_alpha = ta.animationCurve.Evaluate(taDeltaTime / ta.duration);    //durationで正規化した時間
			resultBoardObj.GetComponent<UIPanel>().alpha = ta_alpha;

			if (taDeltaTime >= ta.duration) {
				taFlag = false;
				resultBoardObj.SetActive(false);
			}
		}
	}
	
	public static void dispResult(int	rType,float duration){
		// A board still fading from the last call is hidden before the new one shows.
		for(int i=0; i<_boardResult.Length; i++) {
			_boardResult[i].SetActive(false);
		}
		resultBoardObj = _boardResult[rType];
		resultBoardObj.SetActive(true);
		TweenPosition tp = resultBoard.GetComponent<TweenPosition>();
        ta = resultBoard.GetComponent<TweenAlpha>();
		// Both tweens share the duration, so the slide and the manual fade end together.
		tp.duration = duration;
		ta.duration = duration;
		tp.Play(true);
		tp.Reset();
		taDeltaTime = 0;
		taFlag = true;
	}
	
	private void disapearResult(){
		
	}
}
