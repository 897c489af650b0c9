/*
 * Destroys its own GameObject as soon as Start runs; isTargetDevices always returns false.
 */
using UnityEngine;

public class KindleLandscapeBugfix : MonoBehaviour {
	
	void Start () {
		DestroyImmediate(gameObject);
	}
	
	void Update () {
	}
	
	// KindleLandscapeFixを適用するデバイス
	bool isTargetDevices {
		get {
			return false;
		}
	}
}
