// Stand-in for the NGUI asset's UIDraggablePanel: scrolls the contents of its clipped UIPanel.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>
	/// Moves the panel by the offset and its clip range the other way, so the view stays where it
	/// is on screen and the contents scroll by the offset.
	/// </summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p == null) return;
		Vector4 cr = p.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		p.clipRange = cr;
	}
}
