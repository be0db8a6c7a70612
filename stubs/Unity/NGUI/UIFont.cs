// Replacement for NGUI's UIFont (NGUI 2.x API): a bitmap font. No glyphs are shipped, so the printed
// size of a text comes from a fixed measure: half a line height for each narrow character, a full
// one for each wide (CJK, Hangul, full-width) character, one line height for each line.
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	/// <summary>
	/// The size of the text as printed, in units of the line height (scale it by the label's scale
	/// for local units). With encoding on, [RRGGBB] and [-] colour tags take no room.
	/// </summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return Measure(text, encoding);
	}

	internal static Vector2 Measure(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text))
			return Vector2.zero;
		string plain = encoding ? StripEncoding(text) : text;
		float widest = 0f;
		float width = 0f;
		int lines = 1;
		foreach (char c in plain)
		{
			if (c == '\n')
			{
				widest = Mathf.Max(widest, width);
				width = 0f;
				++lines;
				continue;
			}
			if (c == '\r')
				continue;
			width += IsWide(c) ? 1f : 0.5f;
		}
		widest = Mathf.Max(widest, width);
		return new Vector2(widest, lines);
	}

	static bool IsWide(char c)
	{
		return (c >= '\u1100' && c <= '\u11FF') || (c >= '\u2E80' && c <= '\uA4CF') || (c >= '\uAC00' && c <= '\uD7A3') || (c >= '\uF900' && c <= '\uFAFF') || (c >= '\uFF00' && c <= '\uFF60') || (c >= '\uFFE0' && c <= '\uFFE6');
	}

	/// <summary>The text without its [RRGGBB] and [-] colour tags.</summary>
	internal static string StripEncoding(string text)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			int skip = TagLength(text, i);
			if (skip > 0)
			{
				i += skip;
				continue;
			}
			sb.Append(text[i]);
			++i;
		}
		return sb.ToString();
	}

	// The length of a colour tag starting at index, or 0 when there is none.
	static int TagLength(string text, int index)
	{
		if (text[index] != '[')
			return 0;
		if (index + 2 < text.Length && text[index + 1] == '-' && text[index + 2] == ']')
			return 3;
		if (index + 7 < text.Length && text[index + 7] == ']')
		{
			for (int i = index + 1; i < index + 7; ++i)
			{
				if (!System.Uri.IsHexDigit(text[i]))
					return 0;
			}
			return 8;
		}
		return 0;
	}
}
