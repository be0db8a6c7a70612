/*
 * Switches the quick button between its open and closed sprites, and separately shows or hides its
 * "new" marker.
 */
using UnityEngine;

public class HUD_Quick_Menu_QuickButton : MonoBehaviour
{
    public UISprite sprIcon;
    public UISprite sprNewIcon;

    public void Set(bool isOpen)
    {
        SundriesFunc.ChangeSpriteIcon(sprIcon, isOpen ? "Button_Quick_02" : "Button_Quick_01", 0f, true);
    }

    public void SetFocus(bool isNew)
    {
        sprNewIcon.enabled = isNew;
    }
}
