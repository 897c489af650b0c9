// Stand-in for the NGUI asset's UIPanel: the group of widgets below it, with an alpha and a clip rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange;

	/// <summary>The alpha every widget below is drawn with, 0 to 1.</summary>
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>The clipped area: centre x, y and size width, height in the panel's local space.</summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}
