// Replacement for NGUI's UICamera (NGUI 2.x API): the component on the UI camera that turns touches
// into the messages NGUI sends to the objects touched (OnPress, OnSelect, OnClick). There is no
// screen to raycast, so touches come from the host program through two static entry points that
// are not NGUI API: Click (a touch that starts and ends on an object) and Type (text typed into a
// UIInput and submitted).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mSelected;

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
		if (target == null || !target.activeInHierarchy)
			return false;
		Collider col = target.collider;
		if (col == null || !col.enabled)
			return false;

		RaycastHit hit = new RaycastHit();
		hit.m_Collider = col;
		hit.m_Point = target.transform.position;
		hit.m_Normal = Vector3.back;
		lastHit = hit;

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
}
