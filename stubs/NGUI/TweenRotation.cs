// Stand-in for the NGUI asset's TweenRotation: tweens the local rotation between two sets of Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	// The angles themselves are blended, so a turn of 360 degrees or more goes all the way round.
	protected override void OnUpdate(float factor, bool isFinished)
	{
		rotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}
