// Stand-in for the NGUI asset's UIFont: a bitmap font's size and spacing, and the measure of printed text.
using UnityEngine;

/// <summary>
/// There are no glyphs here, so text is measured with a fixed advance: a wide character (CJK,
/// kana, hangul, full-width forms) advances <see cref="size"/> pixels, any other half of that,
/// plus <see cref="horizontalSpacing"/> between characters; lines (split on '\n') are
/// <see cref="size"/> high with <see cref="verticalSpacing"/> between them.
/// </summary>
public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	[SerializeField] int mSize = 32;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;

	/// <summary>The line height in pixels.</summary>
	public int size { get { return mSize; } set { mSize = value; } }
	public int horizontalSpacing { get { return mSpacingX; } set { mSpacingX = value; } }
	public int verticalSpacing { get { return mSpacingY; } set { mSpacingY = value; } }

	/// <summary>
	/// The size of the printed text divided by <see cref="size"/>, as the callers expect: a label's
	/// scale is its pixel size, so this times the scale is pixels. With encoding, colour tags are not
	/// counted. There are no symbols, so the symbol style changes nothing.
	/// </summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return Measure(text, encoding, mSize, mSpacingX, mSpacingY);
	}

	internal static Vector2 Measure(string text, bool encoding, int size, int spacingX, int spacingY)
	{
		if (string.IsNullOrEmpty(text) || size <= 0) return Vector2.zero;
		string[] lines = text.Split('\n');
		float widest = 0f;
		foreach (string line in lines)
		{
			float width = 0f;
			int count = 0;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (c == '\r') continue;
				if (encoding)
				{
					int skip = ColourTagLength(line, i);
					if (skip > 0) { i += skip - 1; continue; }
				}
				if (char.IsLowSurrogate(c)) continue;
				width += IsWide(c) ? size : size * 0.5f;
				count++;
			}
			if (count > 1) width += spacingX * (count - 1);
			if (width > widest) widest = width;
		}
		float height = lines.Length * size + (lines.Length - 1) * spacingY;
		return new Vector2(widest / size, height / size);
	}

	// [RRGGBB] sets a colour and [-] goes back to the previous one.
	static int ColourTagLength(string s, int i)
	{
		if (s[i] != '[') return 0;
		if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') return 3;
		if (i + 7 < s.Length && s[i + 7] == ']')
		{
			for (int k = 1; k <= 6; k++) if (!System.Uri.IsHexDigit(s[i + k])) return 0;
			return 8;
		}
		return 0;
	}

	static bool IsWide(char c)
	{
		return (c >= '\u1100' && c <= '\u115F') || (c >= '\u2E80' && c <= '\uA4CF') || (c >= '\uAC00' && c <= '\uD7A3')
			|| (c >= '\uF900' && c <= '\uFAFF') || (c >= '\uFE30' && c <= '\uFE4F') || (c >= '\uFF00' && c <= '\uFF60')
			|| (c >= '\uFFE0' && c <= '\uFFE6') || char.IsHighSurrogate(c);
	}
}
