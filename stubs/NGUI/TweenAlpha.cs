// Stand-in for the NGUI asset's TweenAlpha: tweens the alpha of the widget, or else the panel, on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// Kept for objects with neither a widget nor a panel, so alpha still reads back what was set.
	float mAlpha = 1f;

	/// <summary>The alpha of the UIWidget on this object, else of its UIPanel, else the tween's own value.</summary>
	public float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) return p.alpha;
			return mAlpha;
		}
		set
		{
			mAlpha = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from + (to - from) * factor;
	}
}
