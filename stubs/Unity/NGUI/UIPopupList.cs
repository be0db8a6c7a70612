// Replacement for NGUI's UIPopupList (NGUI 2.x API): a drop-down list holding its items and the
// selected one. A new selection shows on textLabel, sets the static current, calls
// onSelectionChange and sends functionName with the item to eventReceiver. No list is drawn: a
// click on the popup moves the selection to the next item.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	/// <summary>The popup whose selection is being announced, while its receivers run.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public OnSelectionChange onSelectionChange;

	[SerializeField]
	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
				return;
			mSelectedItem = value;
			if (textLabel != null)
				textLabel.text = value;
			UIPopupList previous = current;
			current = this;
			if (onSelectionChange != null)
				onSelectionChange(value);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
			current = previous;
		}
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
			selection = items[0];
		else if (textLabel != null && mSelectedItem != null)
			textLabel.text = mSelectedItem;
	}

	void OnClick()
	{
		if (!enabled || items.Count == 0)
			return;
		int index = items.IndexOf(mSelectedItem);
		selection = items[(index + 1) % items.Count];
	}
}
