/*
 * Drives one main-category tab of the crafting panel. InitTap fills the tab from a category row:
 * the localized name goes into the normal and selected labels, and two sprites come from
 * _MainIcon. When the tab turns on, OnActivateTab writes that main category into the shared
 * CraftUI, resets its subcategory to 1 and refreshes its list. Awake must run before InitTap so
 * the labels and sprites are found.
 */
using UnityEngine;

public class CraftMainTabItem : MonoBehaviour
{
    private THcraftcategory m_CraftCategory;
    private UILabel m_Label;
    private UILabel m_SelectLabel;
    private UISprite m_Icon;
    private UISprite m_SelectIcon;

    private void Awake()
    {
        m_Label = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "MainTabLabel");
        m_SelectLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "MainTabSelectLabel");
        m_Icon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "Icon");
        m_SelectIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "SelectIcon");
    }

    public void InitTap(THcraftcategory info)
    {
        m_CraftCategory = info;

        if ( m_Label )
        {
            m_Label.text = Singleton<UIStringMng>.Instance.GetString(m_CraftCategory._MainName);
        }

        if ( m_SelectLabel )
        {
            // The selected-state label copies the normal label, so both states show the same
            // localized name.
            m_SelectLabel.text = m_Label.text;
        }

        // For example, _MainIcon "Sword" gives "Sword_N" for the normal sprite and "Sword_T" for
        // the selected one; an empty name hides the icon.
        if (info._MainIcon.Length > 0)
        {
            if (m_Icon && m_SelectIcon)
            {
                m_Icon.gameObject.SetActive(true);
                m_Icon.spriteName = info._MainIcon + "_N";
                m_SelectIcon.spriteName = info._MainIcon + "_T";

                m_Icon.MakePixelPerfect();
                m_SelectIcon.MakePixelPerfect();
            }
        }
        else
        {
            if (m_Icon)
            {
                m_Icon.gameObject.SetActive(false);
            }
        }

    }

    public void OnActivateTab(bool b)
    {
        if (b)
        {
            // Ignores tab activation while the packet wait box is visible, leaving the current
            // category unchanged.
            if (WebPacketWaitBox.Instance.gameObject.activeSelf)
            {
                return;
            }
            
            CraftInfoUI.Instance.GetCraftUI().m_CurMainCategoryType = (eCRAFT_MAINCATEGORY_TYPE)m_CraftCategory._MainCategory;
            // Subcategory restarts at 1 whenever the main category changes.
            CraftInfoUI.Instance.GetCraftUI().m_nCurSubCategoryType = 1;
            CraftInfoUI.Instance.GetCraftUI().RefreshList(false);
        }
    }
}
