using UnityEngine;

/// <summary>
/// Starts showing its own GameObject again when showBtn is sent to it.
/// </summary>
public class CloseBtnAction : MonoBehaviour {
    GameObject target;

    // Use this for initialization
    void Awake () {
        target = this.gameObject;
    }

    // Update is called once per frame
    void Update () {
    }

    void OnDisable() {
    }

    void showBtn() {
        target.SetActive (true);
    }
}
