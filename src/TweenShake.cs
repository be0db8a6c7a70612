/*
 * Shakes the object by random x and y offsets around the local position captured in OnEnable. The
 * offset size follows an envelope over the tween factor. The z axis is never shaken, and the
 * object returns to the captured position when the tween finishes.
 */
using UnityEngine;
using System;

/// <summary>
/// Tween the object's local position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Shake")]
public class TweenShake : UITweener 
{
    Transform mTrans;
	public Vector3 shakeValue = Vector3.one;
    public float startRatio = 0.2f;
    public float endRatio = 0.8f;

	private Vector3 origPos = Vector3.zero;
	public Vector3 OrigPos {get{return origPos;}}
	
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }
	
	protected override void OnEnable() 
	{ 
		base.OnEnable();
		
		origPos = cachedTransform.localPosition;
	}
	
    protected override void OnUpdate(float factor, bool isFinished)
    {
		float[] tShakeValue = new float[2];
		for(int i=0; i<2; ++i)
		{
			if(factor < startRatio)
			{
				// With startRatio 0.2, factor 0.1 gives half of shakeValue. The ramp-down mirrors
				// this, so factor 0.9 with endRatio 0.8 also gives half.
				tShakeValue[i] = 1f / startRatio * factor;
				tShakeValue[i] *= shakeValue[i];
			}
			else if(factor > endRatio)
			{
				tShakeValue[i] = 1f / (1f - endRatio) * (1f-factor);
				tShakeValue[i] *= shakeValue[i];
			}
			else
			{
				tShakeValue[i] = shakeValue[i];
			}
			
			if(tShakeValue[i] <= 0.0005f)
			{
				tShakeValue[i] = 0f;
			}
		}
		
		Vector3 targetPos = origPos;
		targetPos.x += UnityEngine.Random.Range(-tShakeValue[0], tShakeValue[0]);
		targetPos.y += UnityEngine.Random.Range(-tShakeValue[1], tShakeValue[1]);
		position = targetPos;
		
		if(isFinished)
		{
			position = origPos;
		}
    }
}
