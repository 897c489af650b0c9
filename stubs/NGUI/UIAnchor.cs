// Stand-in for the NGUI asset's UIAnchor: keeps its object at a side or corner of the camera's view.
using UnityEngine;

/// <summary>
/// Each frame (or once, with <see cref="runOnlyOnce"/>) it puts the object at the chosen side of
/// the view of <see cref="uiCamera"/> (else the camera that draws its layer), moved by
/// <see cref="relativeOffset"/> in fractions of the view, at its present depth from the camera.
/// Without a camera it leaves the object where it is.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public bool runOnlyOnce = false;
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		Camera cam = uiCamera != null ? uiCamera : NGUITools.FindCameraForLayer(gameObject.layer);
		if (cam != null)
		{
			float x = 0.5f, y = 0.5f;
			switch (side)
			{
				case Side.BottomLeft: x = 0f; y = 0f; break;
				case Side.Left: x = 0f; break;
				case Side.TopLeft: x = 0f; y = 1f; break;
				case Side.Top: y = 1f; break;
				case Side.TopRight: x = 1f; y = 1f; break;
				case Side.Right: x = 1f; break;
				case Side.BottomRight: x = 1f; y = 0f; break;
				case Side.Bottom: y = 0f; break;
			}
			float depth = cam.transform.InverseTransformPoint(transform.position).z;
			Vector3 world = cam.ViewportToWorldPoint(new Vector3(x + relativeOffset.x, y + relativeOffset.y, depth));
			if (transform.position != world) transform.position = world;
		}
		if (runOnlyOnce) enabled = false;
	}
}
