/*
 * Sets the x scale from y and the screen aspect; y 2 at 1920x1080 gives about 3.56.
 */
using UnityEngine;

public class SSFaderScreenAutoScale : MonoBehaviour {
	void Start () {
		Vector3 scale = transform.localScale;
		scale.x = scale.y * Screen.width / Screen.height;
		transform.localScale = scale;
	}
}
