using UnityEngine;

public class TapDvd : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called by name, presumably from an animation event or message, to play MVTapDvd.
	/// </summary>
	void TapDvdAnimeStart() {
		gameObject.animation.Play("MVTapDvd");
	}
}
