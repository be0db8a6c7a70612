// Replacement for NGUI's UIInput (NGUI 2.x API): a text field that holds its text and shows it on
// its label; the label's own text at the start is the prompt shown while the field is empty and
// not selected. Submitting sets the static current, calls onSubmit and sends functionName with the
// text to eventReceiver (its own object when that is null). Keys are typed through UICamera.Type.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	/// <summary>The input whose text is being submitted, while its receivers run.</summary>
	public static UIInput current;

	public UILabel label;
	public int maxChars = 0;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	[SerializeField]
	string mText = "";
	[SerializeField]
	string mDefaultText = "";
	[SerializeField]
	bool mInitDone = false;

	public string text
	{
		get
		{
			Init();
			return mText;
		}
		set
		{
			Init();
			string t = value ?? "";
			if (maxChars > 0 && t.Length > maxChars)
				t = t.Substring(0, maxChars);
			mText = t;
			ShowText();
		}
	}

	/// <summary>Whether the input has the focus (UICamera.selectedObject).</summary>
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value)
				UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject)
				UICamera.selectedObject = null;
		}
	}

	void Awake()
	{
		Init();
	}

	// The label's text when the input first wakes is its prompt.
	void Init()
	{
		if (mInitDone || label == null)
			return;
		mInitDone = true;
		mDefaultText = label.text;
	}

	void ShowText()
	{
		if (label == null)
			return;
		label.text = mText.Length == 0 && !selected ? mDefaultText : mText;
	}

	void OnSelect(bool isSelected)
	{
		Init();
		ShowText();
	}

	/// <summary>Hands the text to the receivers, as the return key does in NGUI.</summary>
	internal void Submit()
	{
		Init();
		UIInput previous = current;
		current = this;
		if (onSubmit != null)
			onSubmit(mText);
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName))
			receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		current = previous;
	}
}
