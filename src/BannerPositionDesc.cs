/*
 * Holds serializable layout settings and applies them to a newly created banner. ApplyTo sets the
 * child sprite's pivot and moves the child box collider's center to match. It then reparents the
 * banner, writes its local position and scale, and can add a one-shot UIAnchor to its "Banner"
 * child. GetColiderCenter derives the collider offset from spritePivot, not from the sprite
 * itself.
 */
using UnityEngine;

/// <summary>
/// Bunner GameObjectを自動生成する `LinkBanner` で使われています。
/// LinkBannerのPrefabのTransformコンポーネントを固定値で決められているのが、バナーの制約上、厳しいので、
/// バナーの生成時にこのクラスで決められた値に修正するのに使います。
/// </summary>
[System.Serializable]
public class BannerPositionDesc {
	[SerializeField] public Vector3 localPosition = Vector3.zero;
	[SerializeField] public Vector3 localScale = new Vector3(0.5f, 0.5f, 1f);

	[SerializeField] public UIWidget.Pivot spritePivot = UIWidget.Pivot.Center;

	[SerializeField] public bool useAnchor = true;
	[SerializeField] public UIAnchor.Side anchorSide = UIAnchor.Side.Center;
	[SerializeField] public Vector2 anchorOffset = Vector2.zero;

	public void ApplyTo (GameObject banner, GameObject parent)
	{
		banner.GetComponentInChildren<UISprite>().pivot = this.spritePivot;
		banner.GetComponentInChildren<BoxCollider>().center = GetColiderCenter();
		// Reparenting comes before localPosition and localScale are written, so both are taken
		// relative to the new parent; a null parent puts the banner at the scene root.
		banner.transform.parent = parent == null ? null : parent.transform;

		if(useAnchor){
			banner.transform.localPosition = localPosition;
			// Requires a direct child named "Banner"; runOnlyOnce lets the anchor place that child
			// a single time.
			var anchor = banner.transform.FindChild("Banner").gameObject.AddComponent<UIAnchor>();
			anchor.side = anchorSide;
			anchor.runOnlyOnce = true;
			anchor.relativeOffset = anchorOffset;
		}else{
			banner.transform.localPosition = localPosition;
		}

		banner.transform.localScale = localScale;
	}

	/// <summary>
	/// Moves the collider center half a unit toward the sprite's middle on each axis where the
	/// pivot sits on an edge, e.g. BottomLeft gives (0.5, 0.5, 0). Pivots not listed fall through
	/// to zero.
	/// </summary>
	public Vector3 GetColiderCenter()
	{
		switch (spritePivot) {
			case UIWidget.Pivot.Bottom:      { return new Vector3(0, 0.5f, 0); }
			case UIWidget.Pivot.BottomLeft:  { return new Vector3(0.5f, 0.5f, 0); }
			case UIWidget.Pivot.BottomRight: { return new Vector3(-0.5f, 0.5f, 0);	}
			case UIWidget.Pivot.Center:      { return new Vector3(0, 0, 0);	}
			case UIWidget.Pivot.Left:        { return new Vector3(0.5f, 0, 0); }
			case UIWidget.Pivot.Right:       { return new Vector3(-0.5f, 0, 0); }
			case UIWidget.Pivot.Top:         { return new Vector3(0, -0.5f, 0); }
			case UIWidget.Pivot.TopLeft:     { return new Vector3(0.5f, -0.5f, 0); }
			case UIWidget.Pivot.TopRight:    { return new Vector3(-0.5f, -0.5f, 0); }
		}

		return Vector3.zero;
	}
}
