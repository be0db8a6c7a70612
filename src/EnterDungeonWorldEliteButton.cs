using UnityEngine;

/// <summary>
/// One of the two mode buttons of the world map (normal or elite themes): it shows whether its
/// mode is the one chosen, and the elite one shows a lock while elite themes are closed.
/// </summary>
public class EnterDungeonWorldEliteButton : MonoBehaviour
{
	// The button's face, the sprite it shows while chosen and while not, and the lock.
	public UISprite sprButton;
	public string selectSpriteName = "EnterD_Tap_On";
	public string normalSpriteName = "EnterD_Tap_Off";
	public UISprite sprLock;

	public bool isSelected { get; private set; }

	public void OnSelectButton( bool bSelect )
	{
		isSelected = bSelect;
		if( sprButton != null )
			sprButton.spriteName = bSelect ? selectSpriteName : normalSpriteName;
	}

	public void ShowLock( bool bLock )
	{
		if( sprLock != null )
			sprLock.enabled = bLock;
	}
}
