// Replacement for NGUI's UISlider (NGUI 2.x API, with this game's public mFGFilled and mSliced): a
// progress bar or slider holding a value from 0 to 1. The value shows on the foreground: as the
// fill amount of a filled sprite, else as the foreground's scale along the bar (of fullSize). A
// change calls onValueChange and sends functionName with the value to eventReceiver.
using UnityEngine;

public class UISlider : IgnoreTimeScale
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public delegate void OnValueChange(float val);

	/// <summary>The bar that shows the value; a child named "Foreground" when none is set.</summary>
	public Transform foreground;
	public Direction direction = Direction.Horizontal;

	/// <summary>The foreground's scale at a value of 1; taken from the foreground when left at zero.</summary>
	public Vector2 fullSize = Vector2.zero;

	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

	/// <summary>This game's access to the foreground's filled sprite (null when it is not one).</summary>
	public UIFilledSprite mFGFilled;

	/// <summary>This game's access to the foreground's sliced sprite (null when it is not one).</summary>
	public UISlicedSprite mSliced;

	[SerializeField]
	float rawValue = 1f;

	bool mInitDone = false;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			bool changed = rawValue != v;
			rawValue = v;
			Init();
			Show();
			if (!changed)
				return;
			if (onValueChange != null)
				onValueChange(v);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Awake()
	{
		Init();
	}

	void Start()
	{
		Init();
		Show();
	}

	void Init()
	{
		if (mInitDone)
			return;
		mInitDone = true;
		if (foreground == null)
			foreground = transform.Find("Foreground");
		if (foreground == null)
			return;
		mFGFilled = foreground.GetComponent<UIFilledSprite>();
		mSliced = foreground.GetComponent<UISlicedSprite>();
		if (fullSize == Vector2.zero)
		{
			Vector3 s = foreground.localScale;
			fullSize = new Vector2(s.x, s.y);
		}
	}

	void Show()
	{
		if (foreground == null)
			return;
		if (mFGFilled != null)
		{
			mFGFilled.fillAmount = rawValue;
			return;
		}
		Vector3 s = foreground.localScale;
		if (direction == Direction.Horizontal)
			foreground.localScale = new Vector3(fullSize.x * rawValue, fullSize.y, s.z);
		else
			foreground.localScale = new Vector3(fullSize.x, fullSize.y * rawValue, s.z);
	}
}
