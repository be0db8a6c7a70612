// Replacement for NGUI's UICheckbox (NGUI 2.x API, with this game's additions StartCheck, InitCheck
// and CheckGroup): a checkbox or radio button toggled by clicks. A change sets the static current
// (which stays the last box announced, as the game's screens read it after the click), calls
// onStateChange and sends functionName with the new state to eventReceiver (its own object
// when that is null). Checking a box of a radio group (radioButtonRoot) unchecks the other boxes
// under the root; a checked radio box cannot be unchecked by itself unless optionCanBeNone. A box
// takes its starting state (startsChecked) quietly.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	/// <summary>The checkbox whose change was announced last.</summary>
	public static UICheckbox current;

	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	/// <summary>This game's switch: with it off the box ignores its radio group and checks on its own.</summary>
	public bool CheckGroup = true;

	bool mChecked = true;
	bool mAwake = false;
	bool mStarted = false;

	bool InGroup
	{
		get { return CheckGroup && radioButtonRoot != null; }
	}

	/// <summary>Whether the box is checked (before it wakes, its starting state).</summary>
	public bool isChecked
	{
		get { return mAwake ? mChecked : startsChecked; }
		set
		{
			if (!InGroup || value || optionCanBeNone || !mStarted)
				Set(value, false);
		}
	}

	void Awake()
	{
		mAwake = true;
		mChecked = startsChecked;
		ShowState();
	}

	// A box starts in the state it was given quietly.
	void Start()
	{
		mStarted = true;
	}

	void OnClick()
	{
		if (enabled)
			isChecked = !isChecked;
	}

	/// <summary>
	/// This game's call: puts the box in that state (a checked box also unchecks the rest of its
	/// group). A started box announces it even if it already had it; before Start the box takes it
	/// quietly as its starting state, as the screens that make a tab and show it themselves expect.
	/// </summary>
	public void StartCheck(bool state = true)
	{
		if (mStarted)
		{
			Set(state, true);
			return;
		}
		if (state && InGroup)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
			{
				if (cb != this)
					cb.InitCheck(false);
			}
		}
		InitCheck(state);
	}

	/// <summary>This game's call: sets the state quietly, without announcing it or touching the group.</summary>
	public void InitCheck(bool state)
	{
		startsChecked = state;
		mChecked = state;
		ShowState();
	}

	void Set(bool state, bool force)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			ShowState();
			return;
		}
		if (mChecked == state && !force)
			return;

		if (state && InGroup)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
			{
				if (cb != this && cb.isChecked)
					cb.Set(false, false);
			}
		}

		mChecked = state;
		ShowState();

		current = this;
		if (onStateChange != null)
			onStateChange(state);
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName))
			receiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}

	void ShowState()
	{
		if (checkSprite != null)
			checkSprite.alpha = mChecked ? 1f : 0f;
	}
}
