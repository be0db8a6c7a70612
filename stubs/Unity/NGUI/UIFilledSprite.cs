// Replacement for NGUI's UIFilledSprite (NGUI 2.x API): a sprite shown only up to a fill amount
// (progress bars). It holds the amount; nothing is drawn.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	[SerializeField]
	float mFillAmount = 1f;

	/// <summary>How much of the sprite shows, from 0 to 1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mFillAmount != v)
			{
				mFillAmount = v;
				mChanged = true;
			}
		}
	}
}
