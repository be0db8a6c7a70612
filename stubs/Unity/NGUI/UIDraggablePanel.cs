// Replacement for NGUI's UIDraggablePanel (NGUI 2.x API, with this game's virtual Awake and Press
// and its Drag(delta, offset)): scrolls the content of a clipped panel. The content is moved by
// moving the panel's transform and shifting its clipping rectangle back by the same amount, so the
// window stays where it is and the widgets under it slide. Where the content sits is read from the
// bounds of its widgets. There is no momentum slide: the momentum only records the direction of
// the last drag, which UICenterOnChild uses to pick the next child.
using UnityEngine;

public class UIDraggablePanel : IgnoreTimeScale
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnDragFinished();

	public bool restrictWithinPanel = true;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;

	/// <summary>How much a drag moves the content on each axis; an axis of 0 does not scroll.</summary>
	public Vector3 scale = Vector3.one;

	/// <summary>The drag amount (0 to 1 on each axis) that ResetPosition scrolls to: (0, 0) is the top left.</summary>
	public Vector2 relativePositionOnReset = Vector2.zero;

	/// <summary>Called when a press on the content ends.</summary>
	public OnDragFinished onDragFinished;

	Transform mTrans;
	UIPanel mPanel;
	Vector3 mMomentum = Vector3.zero;
	bool mPressed = false;

	public virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
				mTrans = transform;
			return mTrans;
		}
	}

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
				mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>The box around the widgets of the content, in the panel's local space.</summary>
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cachedTransform); }
	}

	/// <summary>The movement of the last drag, not yet used up by a recentre.</summary>
	public Vector3 currentMomentum
	{
		get { return mMomentum; }
		set { mMomentum = value; }
	}

	/// <summary>Whether the content is wider than the clipping window, so that it can scroll sideways.</summary>
	public bool shouldMoveHorizontally
	{
		get
		{
			Vector4 clip;
			return GetWindow(out clip) && clip.z > 0f && bounds.size.x > clip.z;
		}
	}

	/// <summary>Whether the content is taller than the clipping window, so that it can scroll up and down.</summary>
	public bool shouldMoveVertically
	{
		get
		{
			Vector4 clip;
			return GetWindow(out clip) && clip.w > 0f && bounds.size.y > clip.w;
		}
	}

	// The clipping window in the panel's local space; none without a panel or without clipping.
	bool GetWindow(out Vector4 clip)
	{
		UIPanel p = panel;
		if (p == null || p.clipping == UIDrawCall.Clipping.None)
		{
			clip = Vector4.zero;
			return false;
		}
		clip = p.clipRange;
		return true;
	}

	/// <summary>Moves the content by relative (in the panel's parent space) and keeps the window in place.</summary>
	public void MoveRelative(Vector3 relative)
	{
		Transform t = cachedTransform;
		t.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 cr = p.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			p.clipRange = cr;
		}
	}

	/// <summary>
	/// Scrolls the content so that the window shows it at that fraction of its travel on each axis
	/// (0, 0 the top left, 1, 1 the bottom right). Content smaller than the window lines up with its
	/// top left at 0. Axes with a scale of 0 stay.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector4 clip;
		if (!GetWindow(out clip))
			return;
		DisableSpring();
		mMomentum = Vector3.zero;
		Bounds b = bounds;
		float cx = clip.x;
		float cy = clip.y;
		if (scale.x != 0f && clip.z > 0f)
		{
			float half = clip.z * 0.5f;
			cx = Mathf.Lerp(b.min.x + half, b.max.x - half, x);
		}
		if (scale.y != 0f && clip.w > 0f)
		{
			float half = clip.w * 0.5f;
			cy = Mathf.Lerp(b.max.y - half, b.min.y + half, y);
		}
		MoveRelative(new Vector3(clip.x - cx, clip.y - cy, 0f));
	}

	/// <summary>Scrolls back to relativePositionOnReset (the top left by default).</summary>
	public void ResetPosition()
	{
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
	}

	/// <summary>
	/// Brings content that has left the window back: content larger than the window may not leave a
	/// gap at an edge, smaller content lines up with the top left. At once when instant, else through
	/// a SpringPanel. Returns whether the content had to move.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Vector4 clip;
		if (!GetWindow(out clip))
			return false;
		Bounds b = bounds;
		Vector3 offset = Vector3.zero;
		if (scale.x != 0f && clip.z > 0f)
		{
			float left = clip.x - clip.z * 0.5f;
			float right = clip.x + clip.z * 0.5f;
			if (b.size.x > clip.z)
			{
				if (b.min.x > left)
					offset.x = left - b.min.x;
				else if (b.max.x < right)
					offset.x = right - b.max.x;
			}
			else
				offset.x = left - b.min.x;
		}
		if (scale.y != 0f && clip.w > 0f)
		{
			float bottom = clip.y - clip.w * 0.5f;
			float top = clip.y + clip.w * 0.5f;
			if (b.size.y > clip.w)
			{
				if (b.max.y < top)
					offset.y = top - b.max.y;
				else if (b.min.y > bottom)
					offset.y = bottom - b.min.y;
			}
			else
				offset.y = top - b.max.y;
		}
		if (offset.sqrMagnitude < 1e-6f)
			return false;
		if (instant)
		{
			DisableSpring();
			MoveRelative(offset);
		}
		else
			SpringPanel.Begin(gameObject, cachedTransform.localPosition + offset, 13f);
		return true;
	}

	/// <summary>Stops a SpringPanel that is moving the content.</summary>
	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null)
			sp.enabled = false;
	}

	/// <summary>
	/// A press on the content starts or ends. The start stops any spring and forgets the momentum;
	/// the end brings the content back within the window (with MomentumAndSpring) and calls
	/// onDragFinished.
	/// </summary>
	public virtual void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		if (pressed)
		{
			mPressed = true;
			mMomentum = Vector3.zero;
			DisableSpring();
		}
		else
		{
			if (!mPressed)
				return;
			mPressed = false;
			if (restrictWithinPanel && dragEffect == DragEffect.MomentumAndSpring)
				RestrictWithinBounds(false);
			if (onDragFinished != null)
				onDragFinished();
		}
	}

	/// <summary>
	/// This game's drag: moves the content by delta, scaled per axis by scale, plus offset as it
	/// stands, and adds the move to the momentum.
	/// </summary>
	public void Drag(Vector3 delta, Vector3 offset)
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		DisableSpring();
		Vector3 move = Vector3.Scale(delta, scale) + offset;
		MoveRelative(move);
		mMomentum += move;
	}
}
