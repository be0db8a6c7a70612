// Replacement for NGUI's UIImageButton (NGUI 2.x API, with this game's ReInit and a public
// UpdateImage): a button that shows one sprite name per state (normal, hover, pressed, disabled) on
// its target sprite. isEnabled is its collider's enabled flag, so a disabled button takes no clicks.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	/// <summary>Whether the button takes touches: its collider is on. Setting it shows the matching sprite.</summary>
	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col == null)
				return;
			col.enabled = value;
			UpdateImage();
		}
	}

	void Awake()
	{
		FindTarget();
	}

	void OnEnable()
	{
		UpdateImage();
	}

	/// <summary>This game's call: finds the target sprite again if it has none and shows the sprite of the current state.</summary>
	public void ReInit()
	{
		FindTarget();
		UpdateImage();
	}

	/// <summary>Shows the normal sprite, or the disabled one when the button or this script is off.</summary>
	public void UpdateImage()
	{
		Show(enabled && isEnabled ? normalSprite : disabledSprite);
	}

	// A state without a sprite name leaves the target's sprite as it is.
	void Show(string sprite)
	{
		if (target != null && !string.IsNullOrEmpty(sprite))
			target.spriteName = sprite;
	}

	void FindTarget()
	{
		if (target == null)
			target = GetComponentInChildren<UISprite>();
	}

	void OnHover(bool isOver)
	{
		if (enabled && isEnabled)
			Show(isOver ? hoverSprite : normalSprite);
	}

	void OnPress(bool pressed)
	{
		if (enabled && isEnabled)
			Show(pressed ? pressedSprite : normalSprite);
	}
}
