// Stand-in for the NGUI asset's SpringPosition: eases the position toward a target each frame, then switches itself off.
using UnityEngine;

/// <summary>
/// While enabled, each frame closes the gap to <see cref="target"/> by 1 - e^(-strength * dt),
/// in local space. Close enough, it lands on the target and disables itself. <see cref="target"/>
/// is a field, so callers can set one axis in place.
/// </summary>
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		float delta = Time.deltaTime;
		Vector3 pos = transform.localPosition;
		pos += (target - pos) * (1f - (float)System.Math.Exp(-strength * delta));
		bool arrived = (target - pos).magnitude < 0.01f;
		if (arrived) pos = target;
		transform.localPosition = pos;
		if (arrived) enabled = false;
	}
}
