// Replacement for NGUI's UIButton (NGUI 2.x API): a UIButtonColor that shows a disabled colour when
// its collider is off (a button without touches).
using UnityEngine;

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	bool TakesTouches
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
	}

	protected override void OnEnable()
	{
		Init();
		UpdateColor(TakesTouches, true);
	}

	protected override void OnHover(bool isOver)
	{
		if (TakesTouches)
			base.OnHover(isOver);
	}

	protected override void OnPress(bool isPressed)
	{
		if (TakesTouches)
			base.OnPress(isPressed);
	}

	/// <summary>Shows the default colour, or the disabled colour when shouldBeEnabled is false; the colour is set at once either way.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Init();
		SetColor(shouldBeEnabled ? mColor : disabledColor);
	}
}
