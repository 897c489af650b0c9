/*
 * Drives a row of up to 15 clear medals and a cursor that steps across them. InitMedals shows the
 * first MedalNumber medals, all in their back state, and puts the cursor at its start.
 * setGoodMedal and setBadMedal flip one medal's face, and setMedalCursor slides the cursor one
 * slot right. All state is static and shared, and every call ignores counters at or above
 * maxMedalNumber.
 */
using UnityEngine;

public class ClearMedalAction : MonoBehaviour {

	public static GameObject _clearMedalGuideObject;
    [SerializeField] private static int maxMedalNumber;
	
    [SerializeField]
    public static Vector3 medalGuideCursor;
	
	// Use this for initialization
	void Start () {
		//メダルカーソル
        _clearMedalGuideObject = GameObject.Find("ClearMedalGide");
        // From and to are set equal, so the tween does nothing until setMedalCursor gives it a
        // real target; setMedalCursor depends on this component being added here.
        TweenPosition cursorTween = _clearMedalGuideObject.AddComponent<TweenPosition>();
		medalGuideCursor = new Vector3(-420f, 0f, -3f);
        cursorTween.from = medalGuideCursor;
        cursorTween.to = medalGuideCursor;
		_clearMedalGuideObject.transform.localPosition = medalGuideCursor;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static void setGoodMedal(int MedalCounter){
        // Counters at or above maxMedalNumber, which InitMedals caps at 15, are ignored so hidden
        // or absent medals are never touched.
        if (MedalCounter < maxMedalNumber) {
            GameObject medalObj = GameObject.Find("ClearMedalsArea/ClearMedal" + MedalCounter);

            // Exactly one of the three child faces stays active: back, bad or good.
            medalObj.transform.FindChild("ClearMedalBack").gameObject.SetActive(false);
            medalObj.transform.FindChild("ClearMedalBad").gameObject.SetActive(false);
            medalObj.transform.FindChild("ClearMedalGood").gameObject.SetActive(true);
        }
	}
	
	public static void setBadMedal(int MedalCounter){
        if (MedalCounter < maxMedalNumber) {
            GameObject medalObj = GameObject.Find("ClearMedalsArea/ClearMedal" + MedalCounter);

            medalObj.transform.FindChild("ClearMedalBack").gameObject.SetActive(false);
            medalObj.transform.FindChild("ClearMedalGood").gameObject.SetActive(false);
            medalObj.transform.FindChild("ClearMedalBad").gameObject.SetActive(true);
        }
	}
	
	/// <summary>
	/// The counter is only bounds-checked; the target comes from the accumulated medalGuideCursor,
	/// so each call moves one step further from wherever the last call left it.
	/// </summary>
	public static void setMedalCursor(int MedalCounter){
        if (MedalCounter < maxMedalNumber) {
            Vector3 fromPos = medalGuideCursor;
            // Each step is 60 units to the right; starting from x = -420, the third call ends at x
            // = -240.
            medalGuideCursor += new Vector3(60f, 0, 0);

            //カーソルを移動
            TweenPosition ta = _clearMedalGuideObject.GetComponent<TweenPosition>();
            ta.from = fromPos;
            ta.to = medalGuideCursor;
            ta.duration = 0.5f;
            ta.Play(true);
            ta.Reset();
        }
	}
    public static int InitMedals( int MedalNumber ) {
        medalGuideCursor = new Vector3(-420f, 0f, -1f);
        GameObject medalsRootObj = GameObject.Find("2D/Controls/ClearMedalsArea");
        // For example, MedalNumber 20 gives a limit of 15, and MedalNumber 5 gives 5.
        maxMedalNumber = System.Math.Min(MedalNumber, 15);
        // All 15 medal children are visited even when fewer are used, so medals left from an
        // earlier, larger round are hidden and reset.
        for(int i= 0 ; i <= 14 ; i++){
            GameObject medalObj = medalsRootObj.transform.FindChild("ClearMedal"+i).gameObject;
            if ( i < MedalNumber)
            {
                medalObj.SetActive(true);
            }
            else
            {
                medalObj.SetActive(false);
            }
            medalObj.transform.FindChild("ClearMedalBack").gameObject.SetActive(true);
            medalObj.transform.FindChild("ClearMedalBad").gameObject.SetActive(false);
            medalObj.transform.FindChild("ClearMedalGood").gameObject.SetActive(false);
        }
        //カーソルの初期化
        GameObject guideObj = medalsRootObj.transform.FindChild("ClearMedalGide").gameObject;
        guideObj.transform.localPosition = medalGuideCursor;

        // The return value is always 0.
        return 0;
    }
}
