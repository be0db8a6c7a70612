/*
 * Shows one material requirement in the upgrade window as an owned/required count and flags
 * whether the player has enough. ItemUpgradeUI calls SetItem for each of its five slots, reads
 * hasMat to decide whether upgrading is allowed, and collects GetMat's inventory stack to send its
 * serial id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemUpgradeMat : MonoBehaviour
{
    public UILabel txtCount;
    public UISprite icon;
    public UISprite mIconBack;
    public UISprite mBackImage;

    /// <summary>
    /// hasMat is only updated by SetItem.
    /// </summary>
    public bool _hasMat = false;
    public bool hasMat
    {
        get { return _hasMat; }
    }

    DnItem item = null;
    DnItem myItem = null;
    /// <summary>
    /// A null item hides the slot and counts as satisfied, so unused recipe slots never block an
    /// upgrade.
    /// </summary>
    internal void SetItem(DnItem dnItem, int matCnt)
    {
        item = dnItem;

        if (dnItem == null)
        {
            txtCount.text = string.Empty;
            icon.gameObject.SetActive(false);
            mIconBack.gameObject.SetActive(false);
            mBackImage.gameObject.SetActive(false);
            _hasMat = true;
            myItem = null;
            return;
        }
        else
        {
            mIconBack.gameObject.SetActive(true);
            mBackImage.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
        }

        icon.atlas = DnGUITools.GetUIAtlas(dnItem.m_szAtlasName);
        icon.spriteName = dnItem.m_IconName;

        // Only the first inventory stack with a matching class id is counted, and it is the one
        // later sent as the material.
        List<DnItem> items = Task<PlayerTask>.Instance.Inventory.GetFindItemItemID(dnItem.m_nClassID);
        if (items.Count > 0) {
            myItem = items[0]; 
        }
        else {
            myItem = null;
        }

        int nMyCount = 0;

        if (myItem != null) {
            nMyCount = myItem.m_nCount;
        }

        // For example, owning 3 of a material that needs 5 shows "3/5" in red and sets hasMat to
        // false.
        txtCount.text = nMyCount + "/" + matCnt;

        if(nMyCount >= matCnt)
        {
            _hasMat = true;
            txtCount.color = Color.white;
        }
        else
        {
            _hasMat = false;
            txtCount.color = Color.red;
        }

        if (dnItem.m_ItemType == DnItem.ItemType._Costume) {
            mIconBack.spriteName = "Item_ListIcon_06";
            mBackImage.spriteName = "Item_ListBox_Costume";
        }
        else {
            mIconBack.spriteName = DnGameAttribute.GetItemGradeColorSprite(dnItem.m_ItemGrade);
            mBackImage.spriteName = DnGameAttribute.GetItemGradeBGColorSprite(dnItem.m_ItemGrade);
        }
    }

    void OnClick()
    {
        if (item == null)
            return;

        // Opens the info window comparing the material with the local player's matching part.
        var parts = DnActor.s_LocalActor.PartsBody.GetParts(item);
        ItemInfoUI.Instance.Open(parts, item, true, true, false);
    }

    /// <summary>
    /// Null when the slot is empty or the player owns none of the material.
    /// </summary>
    public DnItem GetMat()
    {
        return myItem;
    }
}
