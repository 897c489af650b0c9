// Stand-in for the NGUI asset's UILabel: a text widget that holds its text, font, line width and effect colour.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mLineWidth = 0;

	/// <summary>Whether [RRGGBB] and [-] colour tags in the text are read as markup (not printed).</summary>
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;
	public Color effectColor = Color.black;

	public UIFont font { get { return mFont; } set { mFont = value; } }

	/// <summary>Holds what it is given (null becomes the empty string).</summary>
	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>The width in pixels the text should fit in; 0 means no limit.</summary>
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

	/// <summary>The printed size of the text in font-relative units (one line is 1 high), as UIFont measures it.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			return mFont != null
				? mFont.CalculatePrintedSize(mText, supportEncoding, symbolStyle)
				: UIFont.Measure(mText, supportEncoding, 1, 0, 0);
		}
	}
}
