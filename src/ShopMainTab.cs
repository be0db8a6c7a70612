/*
 * Builds a vertical column of shop category tabs from rows 1 to count of the "itemstorecategory"
 * table. The static m_nTabCount counts tabs placed so far, shared by all instances and reset only
 * by Close. A row is skipped when its main category is below that count, so with main categories
 * 1, 1, 2 only the first row for 1 and the row for 2 get tabs. The tab whose count equals the
 * shop's current main category starts checked.
 */
using System;
using UnityEngine;

public class ShopMainTab : MonoBehaviour
{
    private const float tabItem_H = -93f;

    /// <summary>
    /// Position of the first tab; each later tab sits 93 units lower.
    /// </summary>
    private Vector3 tabItem_Default_Pos = new Vector3(-382f, 65f, 0f);

    private static int m_nTabCount = 1;

    private GameObject mShopTabObj;

    private int m_nNum = 1;

    public void Init(GameObject shopTabItemObj)
    {
        this.mShopTabObj = shopTabItemObj;
        this.SetMainTab();
    }

    public void Close()
    {
        ShopMainTab.m_nTabCount = 1;
        // Children are destroyed by index; Destroy only takes effect later, so the child count
        // stays the same for the whole loop.
        for (int i = 0; i < base.transform.GetChildCount(); i++)
        {
            UnityEngine.Object.Destroy(base.transform.GetChild(i).gameObject);
        }
    }

    private void SetMainTab()
    {
        EtTable table = Singleton<DnTableMng>.Instance.GetTable("itemstorecategory");
        THitemstorecategory tabInfo = null;
        if (table == null)
        {
            return;
        }
        this.m_nNum = 1;
        for (int i = 1; i <= table.GetItemCount(); i++)
        {
            tabInfo = table.GetItem<THitemstorecategory>(i, false);
            this.AddTabObject(tabInfo);
        }
    }

    public void AddTabObject(THitemstorecategory tabInfo)
    {
        if (tabInfo._MainCategory < ShopMainTab.m_nTabCount)
        {
            return;
        }
        GameObject gameObject = DnGUITools.AddChildItem(base.gameObject, this.mShopTabObj, null);
        if (gameObject == null)
        {
            Debug.Log("tapObj == null");
            return;
        }
        ShopTabItem component = gameObject.GetComponent<ShopTabItem>();
        component.name += this.m_nNum++;
        if (component != null)
        {
            // Tab n sits at y = 65 - 93 * (n - 1), so the third tab lands at y = -121.
            component.transform.localPosition = this.tabItem_Default_Pos + Vector3.up * (tabItem_H * (ShopMainTab.m_nTabCount - 1));
            component.InitTap(tabInfo);
        }
        UICheckbox tabCheckbox = gameObject.GetComponent<UICheckbox>();
        if (tabCheckbox != null)
        {
            // Every tab shares this transform as radio root, so checking one unchecks the others.
            tabCheckbox.radioButtonRoot = base.transform;
            if (ShopMainTab.m_nTabCount == (int)ShopUI.Instance.m_eMainCategoryType)
            {
                tabCheckbox.StartCheck(true);
                component.OnActivateTab(true);
            }
        }
        ShopMainTab.m_nTabCount++;
    }
}
