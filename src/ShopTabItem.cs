/*
 * Drives one main shop tab. InitTap sets its icon from the category row. When checked, the tab
 * records the main category in ShopUI, shows the category name and builds the sub tabs; when
 * unchecked, it clears them.
 */
using UnityEngine;

public class ShopTabItem : MonoBehaviour
{
    THitemstorecategory m_ItemStoreCategory;

    UISprite mIcon;

    void Awake()
    {
        mIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon", false);
    }

    public void InitTap(THitemstorecategory info)
    {
        m_ItemStoreCategory = info;

        if (mIcon)
        {
            mIcon.spriteName = m_ItemStoreCategory._MainIconName;
            mIcon.MakePixelPerfect();
        }
    }

    //MainTab 에서 OnActivate ..< Yes, <Radio Button 스크립트에서 자동 실행
    public void OnActivateTab(bool b)
    {
        if (b == true)
        {
            // Set before ShopSubTab.Init, which reads it to decide how many tabs to create and
            // which one to check.
            ShopUI.Instance.m_eMainCategoryType = (eMAIN_CATEGORY_TYPE)m_ItemStoreCategory._MainCategory;
            ShopUI.Instance.SetSubTabLabel(Singleton<UIStringMng>.Instance.GetString(m_ItemStoreCategory._MainName));

            ShopSubTab.Instance.Init(m_ItemStoreCategory._MainCategory);
        }
        else
        {
            ShopSubTab.Instance.Close();
        }
    }
}
