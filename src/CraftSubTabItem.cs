/*
 * Drives one subcategory tab of the crafting panel. InitTab writes the localized subcategory name
 * with the row's font color and shows or hides the icon. When the tab turns on, OnActivate clears
 * the shown recipe, stores this subcategory and its category ID in the shared CraftUI, and
 * refreshes the result list.
 */
using UnityEngine;

public class CraftSubTabItem : MonoBehaviour
{
    private const float ICON_SCALE = 1.2f;

    private THcraftcategory m_CraftCategory;
    private UILabel m_label;
    private UISprite m_Icon;

    private Color32 m_SelectColor = new Color32(247, 255, 143, 255);

    private void Awake()
    {
        m_label = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SubTabLabel");
        m_Icon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "Icon");
    }

    public void InitTab(THcraftcategory info)
    {
        m_CraftCategory = info;

        if ( m_label )
        {
            // _FontColor becomes an NGUI color tag; for example "ffffff" and the name "Armor" give
            // "[ffffff]Armor".
            m_label.text = string.Format("[{0}]{1}", m_CraftCategory._FontColor, Singleton<UIStringMng>.Instance.GetString(m_CraftCategory._SubName));
        }
        
        if (info._SubIcon.Length > 0)
        {
            if (m_Icon)
            {
                m_Icon.gameObject.SetActive(true);
                m_Icon.spriteName = info._SubIcon;
                m_Icon.MakePixelPerfect();
				// Scaling comes after MakePixelPerfect, which sets native size, so a 40x40 sprite
				// ends at 48x48.
				m_Icon.transform.localScale *= ICON_SCALE;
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

    public void OnActivate(bool b)
    {
        if (b)
        {
            // Passing null clears the previously shown recipe before the list changes.
            CraftInfoUI.Instance.GetCraftUI().RefreshResultInfo(null);
            CraftInfoUI.Instance.GetCraftUI().m_nCurSubCategoryType = m_CraftCategory._SubCategory;
            // The category ID is the category row's TableID cast to the enum.
            CraftInfoUI.Instance.GetCraftUI().m_nCurCategoryID = (eCRAFT_CATEGORYID_TYPE)m_CraftCategory.TableID;
            CraftInfoUI.Instance.GetCraftUI().RefreshResultlist();
        }
    }    
}
