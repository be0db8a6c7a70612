// Replacement for NGUI's IgnoreTimeScale (NGUI 2.x API): the base of scripts that advance on real
// time whatever Time.timeScale is; UpdateRealTimeDelta gives the unscaled seconds since its last call.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mRealTime;

	protected virtual void OnEnable()
	{
		mRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>The real seconds gone by since the previous call (or since the script was enabled).</summary>
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = Mathf.Max(0f, now - mRealTime);
		mRealTime = now;
		return delta;
	}
}
