// Replacement for NGUI's UILabel (NGUI 2.x API): holds its text, font, colour and effect, and
// measures its printed size; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[SerializeField]
	UIFont mFont;
	[SerializeField]
	string mText = "";
	[SerializeField]
	bool mEncoding = true;
	[SerializeField]
	UIFont.SymbolStyle mSymbols = UIFont.SymbolStyle.Uncolored;
	[SerializeField]
	Effect mEffectStyle = Effect.None;
	[SerializeField]
	Color mEffectColor = Color.black;

	public string text
	{
		get { return mText; }
		set
		{
			string t = value ?? "";
			if (mText != t)
			{
				mText = t;
				mChanged = true;
			}
		}
	}

	public UIFont font
	{
		get { return mFont; }
		set
		{
			if (mFont != value)
			{
				mFont = value;
				mChanged = true;
			}
		}
	}

	/// <summary>Whether [RRGGBB] colour tags in the text are read as colours rather than shown.</summary>
	public bool supportEncoding
	{
		get { return mEncoding; }
		set { mEncoding = value; }
	}

	public UIFont.SymbolStyle symbolStyle
	{
		get { return mSymbols; }
		set { mSymbols = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	/// <summary>The printed size of the text in units of the label's scale (the scale is the font size).</summary>
	public override Vector2 relativeSize
	{
		get
		{
			Vector2 size = mFont != null ? mFont.CalculatePrintedSize(mText, mEncoding, mSymbols) : UIFont.Measure(mText, mEncoding);
			return new Vector2(Mathf.Max(size.x, 1f), Mathf.Max(size.y, 1f));
		}
	}
}
