// Replacement for NGUI's UICamera (NGUI 2.x API): the component on the UI camera that turns touches
// into the messages NGUI sends to the objects touched (OnPress, OnSelect, OnClick, OnDrag, OnDrop).
// There is no screen to raycast, so touches come from the host program through static entry points
// that are not NGUI API: Click (a touch that starts and ends on an object), Drag (a touch that
// presses an object, moves over frames and is released over another) and Type (text typed into a
// UIInput and submitted).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mSelected;

	// The drag under way: the pressed object, the one it is released over, the pointer's point for
	// each frame, the step reached and the frame it was reached in.
	static GameObject mDragged;
	static GameObject mDropTarget;
	static List<Vector3> mDragPath;
	static int mDragStep;
	static int mDragFrame = -1;

	// A drag's moves: rightward first (a tenth of the screen's width, in steps a finger makes in a
	// frame), then to the target.
	const int DRAG_RIGHT_STEPS = 3;
	const int DRAG_MOVE_STEPS = 4;

	/// <summary>Not NGUI API: the frames a Drag takes from the press to the release.</summary>
	public const int dragFrames = DRAG_RIGHT_STEPS + DRAG_MOVE_STEPS + 2;

	/// <summary>The touch being handled: 0 during a Click, -100 between touches.</summary>
	public static int currentTouchID = -100;

	/// <summary>What the last touch hit: the clicked object's collider at its position.</summary>
	public static RaycastHit lastHit;

	/// <summary>The object that has the focus (the last one pressed); a change sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
				return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null)
				Notify(old, "OnSelect", false);
			if (value != null && mSelected == value)
				Notify(value, "OnSelect", true);
		}
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null)
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Not NGUI API: a touch that starts and ends on target, delivered as NGUI delivers it:
	/// OnPress(true), the focus moving to target (OnSelect), OnPress(false), OnClick. Only an object
	/// that is active in the scene and has an enabled collider can be touched (NGUI's raycast needs
	/// one); false otherwise, and nothing is sent.
	/// </summary>
	public static bool Click(GameObject target)
	{
		if (!CanTouch(target))
			return false;

		lastHit = HitOn(target);
		currentTouchID = 0;
		Notify(target, "OnPress", true);
		selectedObject = target;
		Notify(target, "OnPress", false);
		Notify(target, "OnClick", null);
		currentTouchID = -100;
		return true;
	}

	/// <summary>
	/// Not NGUI API: text typed into the UIInput on target (or, when target has none, the first one
	/// under it) and submitted: the input takes the focus, its text is set, it submits (onSubmit and
	/// functionName with the text to its receiver) and gives the focus up. False when there is no
	/// input or target is not active in the scene.
	/// </summary>
	public static bool Type(GameObject target, string text)
	{
		if (target == null || !target.activeInHierarchy)
			return false;
		UIInput input = target.GetComponent<UIInput>();
		if (input == null)
			input = target.GetComponentInChildren<UIInput>();
		if (input == null)
			return false;
		selectedObject = input.gameObject;
		input.text = text ?? "";
		input.Submit();
		if (selectedObject == input.gameObject)
			selectedObject = null;
		return true;
	}

	/// <summary>
	/// Not NGUI API: a touch that presses from, moves and is released over to, delivered as NGUI
	/// delivers it over the next frames: the pointer on from's screen point, OnPress(true) and the
	/// focus (OnSelect) to from; each frame the pointer moves (rightward first, far enough that the
	/// game's drag classes start a drag, then to to's screen point, where it rests a frame) and
	/// OnDrag(delta) goes to from; then the release: OnPress(false) to from and OnDrop(from) to to.
	/// An object's screen point is its position through the camera it lies under (the UI camera),
	/// or the main camera. False, and nothing is sent, when from cannot be touched (as for Click) or
	/// to is not active in the scene, or while another drag is under way.
	/// </summary>
	public static bool Drag(GameObject from, GameObject to)
	{
		if (mDragged != null || to == null || !to.activeInHierarchy || !CanTouch(from))
			return false;

		Vector3 start = ScreenPoint(from);
		Vector3 end = ScreenPoint(to);
		mDragPath = new List<Vector3>();
		mDragPath.Add(start);
		float right = Screen.width * 0.1f / DRAG_RIGHT_STEPS;
		for (int i = 1; i <= DRAG_RIGHT_STEPS; ++i)
			mDragPath.Add(start + new Vector3(right * i, 0f, 0f));
		Vector3 turn = mDragPath[mDragPath.Count - 1];
		for (int i = 1; i <= DRAG_MOVE_STEPS; ++i)
			mDragPath.Add(Vector3.Lerp(turn, end, (float)i / DRAG_MOVE_STEPS));
		mDragPath.Add(end);

		mDragged = from;
		mDropTarget = to;
		mDragStep = 0;
		mDragFrame = Time.frameCount;
		lastHit = HitOn(from);
		Input.SetMouse(start, 0, true);
		currentTouchID = 0;
		Notify(from, "OnPress", true);
		selectedObject = from;
		currentTouchID = -100;
		return true;
	}

	static bool CanTouch(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
			return false;
		Collider col = go.collider;
		return col != null && col.enabled;
	}

	static RaycastHit HitOn(GameObject go)
	{
		RaycastHit hit = new RaycastHit();
		hit.m_Collider = go.collider;
		hit.m_Point = go.transform.position;
		hit.m_Normal = Vector3.back;
		return hit;
	}

	static Vector3 ScreenPoint(GameObject go)
	{
		Camera cam = NGUITools.FindInParents<Camera>(go);
		if (cam == null)
			cam = Camera.main;
		if (cam == null)
			return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		Vector3 point = cam.WorldToScreenPoint(go.transform.position);
		point.z = 0f;
		return point;
	}

	// The drag under way goes one step a frame (once a frame, whichever UI camera runs first).
	void Update()
	{
		if (mDragged == null || mDragFrame == Time.frameCount)
			return;
		mDragFrame = Time.frameCount;
		++mDragStep;

		GameObject dragged = mDragged;
		currentTouchID = 0;
		if (mDragStep < mDragPath.Count)
		{
			Vector3 delta = mDragPath[mDragStep] - mDragPath[mDragStep - 1];
			Input.SetMouse(mDragPath[mDragStep], 0, true);
			if (delta != Vector3.zero)
				Notify(dragged, "OnDrag", (Vector2)delta);
		}
		else
		{
			GameObject target = mDropTarget;
			mDragged = null;
			mDropTarget = null;
			mDragPath = null;
			Input.SetMouse(Input.mousePosition, 0, false);
			if (CanTouch(target))
				lastHit = HitOn(target);
			Notify(dragged, "OnPress", false);
			Notify(target, "OnDrop", dragged);
		}
		currentTouchID = -100;
	}
}
