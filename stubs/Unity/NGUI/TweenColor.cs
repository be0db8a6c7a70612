// Replacement for NGUI's TweenColor (NGUI 2.x API): tweens the colour of the object's widget (or,
// without one, of its renderer's material) from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	Material mMat;
	bool mCached;
	Color mColor = Color.white;

	void Cache()
	{
		mCached = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget == null)
			mWidget = GetComponentInChildren<UIWidget>();
		if (mWidget == null)
		{
			Renderer ren = renderer;
			if (ren != null)
				mMat = ren.material;
		}
	}

	/// <summary>
	/// The colour now shown: the widget's (on the object, else under it), else the material's; with
	/// neither, the colour last set.
	/// </summary>
	public Color color
	{
		get
		{
			if (!mCached)
				Cache();
			if (mWidget != null)
				return mWidget.color;
			if (mMat != null)
				return mMat.color;
			return mColor;
		}
		set
		{
			if (!mCached)
				Cache();
			mColor = value;
			if (mWidget != null)
				mWidget.color = value;
			else if (mMat != null)
				mMat.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	/// <summary>Tweens the colour from what it is to color over duration seconds; at once when duration is not positive.</summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
