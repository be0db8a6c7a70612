/*
 * Fades the alpha of widgets collected in Start, using this class's own timing loop. Update
 * advances mFactor by amountPerDelta and applies the Loop, PingPong or Once rule. It then passes
 * the factor to Sample. OnUpdate writes the lerped alpha into each collected widget and keeps its
 * RGB.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tween the object's alpha.
/// </summary>

[AddComponentMenu("NGUI/Tween/AlphaAllChild")]
public class TweenAlphaAllChild : UITweener
{
	List<UIWidget> mlistWidget = new List<UIWidget>();
	public float from = 1f;
	public float to = 0f;
	
	void Start()
	{
		mlistWidget = SundriesFunc.GetComponents<UIWidget>(gameObject, true);
		// The start delay is measured in real time and checked at the top of Update.
		mStartTime = Time.realtimeSinceStartup + delay;
	}
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
		foreach(UIWidget comp in mlistWidget)
		{
			Color color = comp.color;
			color.a = Mathf.Lerp(from, to, factor);
			comp.color = color;
		}
	}
	
	void OnDisable()
	{
		foreach(UIWidget comp in mlistWidget)
		{
			Color color = comp.color;
			// On disable, every widget snaps to the end alpha, even if the tween stopped early.
			color.a = to;
			comp.color = color;
		}
	}
	
	/// <summary>
	/// Starts the tweening operation.
	/// </summary>
	
	static public TweenAlphaAllChild Begin (GameObject go, float duration, float from, float to)
	{
		TweenAlphaAllChild comp = UITweener.Begin<TweenAlphaAllChild>(go, duration);
		comp.from = from;
		comp.to = to;
		return comp;
	}
	
	new public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				// The rate per second is the inverse of duration, so 0.5 seconds gives 2. A zero
				// or negative duration uses 1000, so the tween ends almost at once.
				mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f);
			}
			return mAmountPerDelta;
		}
	}

	protected void Update ()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		if (Time.realtimeSinceStartup < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				// Overshoot is reflected and the direction reverses: 1.2 becomes 0.8, and the rate
				// flips sign.
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if ((style == Style.Once) && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			
			if (onFinished != null)
				onFinished(this);

			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);

			// The component disables only when the factor stopped at the end it was heading
			// toward.
			if ((mFactor == 1f && mAmountPerDelta > 0f) ||
				(mFactor == 0f && mAmountPerDelta < 0f))
				enabled = false;
		}
		else Sample(mFactor, false);
	}
}
