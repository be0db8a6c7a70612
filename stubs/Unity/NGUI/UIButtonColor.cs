// Replacement for NGUI's UIButtonColor (NGUI 2.x API): colours the widget of tweenTarget (its own
// object when none) by the button's state: its starting colour, the hover colour, the pressed
// colour. NGUI fades between them; here the colour is set at once.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = Color.white;
	public Color pressed = Color.grey;

	protected Color mColor;
	protected bool mInitDone = false;

	/// <summary>The colour the target shows at rest: the widget's colour when the button started.</summary>
	public Color defaultColor
	{
		get
		{
			Init();
			return mColor;
		}
		set
		{
			Init();
			mColor = value;
		}
	}

	void Awake()
	{
		Init();
	}

	protected void Init()
	{
		if (mInitDone)
			return;
		mInitDone = true;
		if (tweenTarget == null)
			tweenTarget = gameObject;
		UIWidget w = TargetWidget();
		mColor = w != null ? w.color : Color.white;
	}

	protected UIWidget TargetWidget()
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UIWidget w = go.GetComponent<UIWidget>();
		return w != null ? w : go.GetComponentInChildren<UIWidget>();
	}

	protected void SetColor(Color c)
	{
		UIWidget w = TargetWidget();
		if (w != null)
			w.color = c;
	}

	protected virtual void OnEnable()
	{
		if (mInitDone)
			SetColor(mColor);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (enabled)
		{
			Init();
			SetColor(isOver ? hover : mColor);
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled)
		{
			Init();
			SetColor(isPressed ? pressed : mColor);
		}
	}
}
