/// <summary>
/// The colours of the game's buttons; DnGameAttribute.SetImgButtonSprite and SetButtonSprite pick
/// the sprites of a colour.
/// </summary>
public enum BTN_COLOR
{
	GREEN,
	BLUE,
	RED,
	GRAY,
}
