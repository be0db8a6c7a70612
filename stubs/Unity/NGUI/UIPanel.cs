// Replacement for NGUI's UIPanel (NGUI 2.x API): the container that draws the widgets under it,
// optionally clipped to a rectangle. It holds the clipping mode and rectangle and answers whether a
// widget lies inside it; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField]
	UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField]
	Vector4 mClipRange = Vector4.zero;

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>The clipping rectangle in the panel's local space: centre x, y and width z, height w.</summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>
	/// Whether any part of the widget lies inside the clipping rectangle. Without clipping every
	/// widget shows; an axis of zero size does not clip.
	/// </summary>
	public bool IsVisible(UIWidget w)
	{
		if (w == null)
			return false;
		if (mClipping == UIDrawCall.Clipping.None)
			return true;
		Transform panelTrans = transform;
		Transform widgetTrans = w.cachedTransform;
		Vector3[] corners = w.LocalCorners();
		Bounds b = new Bounds(panelTrans.InverseTransformPoint(widgetTrans.TransformPoint(corners[0])), Vector3.zero);
		for (int i = 1; i < corners.Length; ++i)
			b.Encapsulate(panelTrans.InverseTransformPoint(widgetTrans.TransformPoint(corners[i])));
		Vector3 min = b.min;
		Vector3 max = b.max;
		if (mClipRange.z > 0f)
		{
			float half = mClipRange.z * 0.5f;
			if (max.x < mClipRange.x - half || min.x > mClipRange.x + half)
				return false;
		}
		if (mClipRange.w > 0f)
		{
			float half = mClipRange.w * 0.5f;
			if (max.y < mClipRange.y - half || min.y > mClipRange.y + half)
				return false;
		}
		return true;
	}
}
