// Stand-in for the NGUI asset's UIWidget: the base of the drawn elements, holding colour, alpha and pivot (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }

	/// <summary>The alpha of <see cref="color"/>.</summary>
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	/// <summary>The widget's size before its transform's scale; a plain widget is one unit square.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
}
