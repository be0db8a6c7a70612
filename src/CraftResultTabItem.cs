/*
 * Shows one recipe's result item as a selectable tab. InitTab reads the result item's table row
 * for its name and puts a new display item into the icon. Selecting the tab sends the recipe to
 * CraftUI.RefreshResultInfo. OnResultItemInfo opens ItemInfoUI with this item and the item the
 * local actor's PartsBody returns for it.
 */
using UnityEngine;

public class CraftResultTabItem : MonoBehaviour
{
    private THcraftrecipe m_CraftRecipe;
    private UILabel m_ItemCountLabel;
    private UILabel m_ItemNameLabel;
    private ItemUI m_ItemIcon;

    private void Awake()
    {
        m_ItemNameLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ResultItemLabel");
        m_ItemIcon = SundriesFunc.GetComponentInChildren<ItemUI>(this.gameObject, "ItemUI");
        
    }

    public void InitTab(THcraftrecipe info)
    {
        m_CraftRecipe = info;

        THitem data =  Singleton<DnTableMng>.Instance.GetItem<THitem>(m_CraftRecipe._Result_ItemID);

        if (m_ItemIcon)
        {
            DnItem kItem = DnItem.Create(m_CraftRecipe._Result_ItemID, 0, 1);
            // The created item is parented under this tab's transform.
            kItem.transform.parent = this.transform;
            m_ItemIcon.SetItem(kItem);
        }

        if (m_ItemNameLabel)
        {
            m_ItemNameLabel.text = Singleton<UIStringMng>.Instance.GetString(data._Name);
        }
        
    }


    public void OnActivateTab(bool b)
    {
        if (b)
        {
            CraftInfoUI.Instance.GetCraftUI().RefreshResultInfo(m_CraftRecipe);
        }
    }

    private void OnResultItemInfo()
    {
        // A new DnItem is created on every call and parented under this tab.
        DnItem kItem = DnItem.Create(m_CraftRecipe._Result_ItemID, 0, 1);
        kItem.transform.parent = this.transform;
        DnItem item = DnActor.s_LocalActor.PartsBody.GetParts(kItem);
        ItemInfoUI.Instance.Open(item, kItem, true, false, true);
    }

} 
