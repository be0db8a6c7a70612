// Replacement for NGUI's SpringPanel (NGUI 2.x API): eases a panel's transform to a target local
// position on real time, shifting the panel's clipping rectangle back by each step so that the
// content slides inside a window that stays put. It disables itself on arrival and calls
// onFinished. A spring that no Begin started (one a view holds) stops at once.
using UnityEngine;

public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	bool mBegun = false;

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		if (!mBegun)
		{
			enabled = false;
			return;
		}
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * delta));
		bool arrived = (after - target).sqrMagnitude < 1e-4f;
		if (arrived)
			after = target;
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
		if (arrived)
		{
			enabled = false;
			if (onFinished != null)
				onFinished();
		}
	}

	/// <summary>Springs the object (the panel) to the local position pos; the stronger, the faster.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mBegun = true;
		sp.enabled = true;
		return sp;
	}
}
