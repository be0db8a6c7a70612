// Replacement for NGUI's NGUIMath (NGUI 2.x API): the bounds of the widgets under a transform,
// computed from each widget's pivot, size and transform.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>The box around every active widget under the transform, in its own local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	/// <summary>
	/// The box around every active widget under child, in the local space of root; an empty box at
	/// the origin when there is none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		if (root == null || child == null)
			return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled)
				continue;
			Transform wt = w.cachedTransform;
			foreach (Vector3 corner in w.LocalCorners())
			{
				Vector3 p = root.InverseTransformPoint(wt.TransformPoint(corner));
				if (!any)
				{
					b = new Bounds(p, Vector3.zero);
					any = true;
				}
				else
					b.Encapsulate(p);
			}
		}
		return b;
	}
}
