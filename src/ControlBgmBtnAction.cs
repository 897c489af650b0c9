/*
 * Toggles parts of the "ControlBgmBtns" child: the whole panel, or its "stopMarkBgm" and
 * "stopMarkEffect" marks, each flipped between active and inactive. Every method looks these up by
 * name on each call, so the children must exist under this object.
 */
using UnityEngine;

public class ControlBgmBtnAction : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void changeBtnsStatus() {
        GameObject controlBtns = transform.Find ("ControlBgmBtns").gameObject;
        if (controlBtns.activeSelf) {
            controlBtns.SetActive (false);
        } else {
            controlBtns.SetActive (true);
        }
    }

    /// <summary>
    /// Unlike changeBtnsStatus this only hides the panel, so calling it when already hidden does
    /// nothing.
    /// </summary>
    void hiddenBtns() {
        GameObject controlBtns = transform.Find ("ControlBgmBtns").gameObject;
        if (controlBtns.activeSelf) {
            controlBtns.SetActive (false);
        }
    }

    public void changeBgmStatus() {
        GameObject controlBtns = transform.Find ("ControlBgmBtns").gameObject;
        GameObject stopMark  = controlBtns.transform.Find ("stopMarkBgm").gameObject;

        if (stopMark.activeSelf) {
            stopMark.SetActive (false);
        } else {
            stopMark.SetActive (true);
        }
    }

    public void changeEffectStatus() {
        GameObject controlBtns = transform.Find ("ControlBgmBtns").gameObject;
        GameObject stopMark  = controlBtns.transform.Find ("stopMarkEffect").gameObject;

        if (stopMark.activeSelf) {
            stopMark.SetActive (false);
        } else {
            stopMark.SetActive (true);
        }
    }
}
