// Replacement for NGUI's UICenterOnChild (NGUI 2.x API): on the object that holds a draggable
// panel's items (a grid), springs the panel so that one item sits at the centre of the clipping
// window: the nearest one, or after a drag the nearest one on the side the drag came from (the next
// page). It recentres when enabled, when a drag on the panel ends, and when Recenter is called.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	UIDraggablePanel mDrag;
	GameObject mCenteredObject;

	/// <summary>The item that the last recentre chose.</summary>
	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	void OnEnable()
	{
		Recenter();
	}

	void OnDragFinished()
	{
		if (enabled)
			Recenter();
	}

	public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			if (mDrag == null)
				return;
			mDrag.onDragFinished += OnDragFinished;
		}
		UIPanel panel = mDrag.panel;
		if (panel == null)
			return;
		Transform panelTrans = panel.transform;
		Vector4 clip = panel.clipRange;
		Vector3 center = new Vector3(clip.x, clip.y, 0f);

		// The content moved along the momentum, so the next item lies the other way.
		Vector3 momentum = mDrag.currentMomentum;
		momentum.z = 0f;
		Vector3 ahead = momentum.sqrMagnitude > 1e-6f ? -momentum.normalized : Vector3.zero;

		Transform nearest = null;
		Transform nearestAhead = null;
		float bestDist = float.MaxValue;
		float bestAheadDist = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy)
				continue;
			Vector3 offset = panelTrans.InverseTransformPoint(child.position) - center;
			offset.z = 0f;
			float dist = offset.sqrMagnitude;
			if (dist < bestDist)
			{
				bestDist = dist;
				nearest = child;
			}
			if (ahead != Vector3.zero && Vector3.Dot(offset, ahead) > 0f && dist < bestAheadDist)
			{
				bestAheadDist = dist;
				nearestAhead = child;
			}
		}
		mDrag.currentMomentum = Vector3.zero;
		Transform chosen = nearestAhead != null ? nearestAhead : nearest;
		if (chosen == null)
			return;
		mCenteredObject = chosen.gameObject;

		Vector3 move = panelTrans.InverseTransformPoint(chosen.position) - center;
		move.z = 0f;
		if (mDrag.scale.x == 0f)
			move.x = 0f;
		if (mDrag.scale.y == 0f)
			move.y = 0f;
		SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - move, springStrength).onFinished = onFinished;
	}
}
