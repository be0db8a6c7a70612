/*
 * Shows one item as an icon slot. Awake finds the child widgets by name and hides the select and
 * max markers. SetItem then fills the icon, grade border, enchant or stack label, max marker,
 * class-restriction marker, costume badge and rune decoration from a DnItem. SetItem uses the
 * widgets without null checks, so it needs Awake to have found them. The THitem overload builds a
 * DnItem and hands it to the main SetItem, and a click opens ItemInfoUI for the stored item.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemUI : MonoBehaviour {

    // Icon
    UISprite mIcon = null;
    UISlicedSprite mIconBack = null;
    UILabel mEnchantLabel = null;
    UISprite mBackImage = null;

    UISprite mImpassibleEquipIcon = null;

    UISprite mSelectIcon = null;

    UISprite mCostumeIcon = null;

    UISprite mMaxIcon = null;

    // ENHANCE, INFORMATION, RECIPE
    UISprite mRuneDecoIcon;

    // item
    DnItem mItem;
    /// <summary>
    /// Gates OnClick. Awake sets it to true and every SetItem call overwrites it.
    /// </summary>
    bool isClicked;

    void Awake()
    {
		mIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "Icon");
        mIconBack = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, "IconEdge");
        mBackImage = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "IconBack");
		mEnchantLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "EnchantLabel");
        mImpassibleEquipIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "ImpossibleEquipIcon");
        mSelectIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "SelectIcon");
        mCostumeIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "CostumeIcon");
        mMaxIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "MaxIcon");
        mRuneDecoIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "RuneDecoIcon");

        isClicked = true;

        mSelectIcon.gameObject.SetActive(false);
        mMaxIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns off each found widget's renderer but leaves GameObjects active. SetItem only
    /// re-enables the rune decoration's renderer, so the other widgets stay hidden after a later
    /// SetItem.
    /// </summary>
    public void SetInvisible()
    {
        if (mIcon)          mIcon.enabled = false;
        if (mIconBack)      mIconBack.enabled = false;
        if (mBackImage)     mBackImage.enabled = false;
        if (mEnchantLabel)  mEnchantLabel.enabled = false;

        if (mImpassibleEquipIcon)   mImpassibleEquipIcon.enabled = false;

        if (mSelectIcon)    mSelectIcon.enabled = false;

        if (mCostumeIcon)   mCostumeIcon.enabled = false;

        if (mMaxIcon)       mMaxIcon.enabled = false;
        if (mRuneDecoIcon)  mRuneDecoIcon.enabled = false;
    }

    public void SetItem(DnItem item, bool isClicked = true)
    {
        if (item == null)
        {
            // The slot is hidden, but mItem and isClicked keep their previous values.
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        mItem = item;
        this.isClicked = isClicked;
        mSelectIcon.gameObject.SetActive(false);

        // set icon
        mIcon.atlas = DnGUITools.GetUIAtlas(item.m_szAtlasName);
        mIcon.spriteName = item.m_IconName;

        // set costume icon
        mCostumeIcon.gameObject.SetActive(false);
        // Any nonzero set id shows the set badge first. UpdateCostumeSetIcon may then swap its
        // sprite for costume items.
        if (item.m_SetId != 0) {
            mCostumeIcon.spriteName = "Set_Badge";
            mCostumeIcon.gameObject.SetActive(true);
        }
        UpdateCostumeSetIcon(item);

        // set item's background image
        mIconBack.spriteName = DnGameAttribute.GetItemGradeColorNewSprite(item.m_ItemGrade, false);

        // set enchant
        if (item.EnchantCount == 0)
            mEnchantLabel.gameObject.SetActive(false);
        else
            mEnchantLabel.text = string.Format("+{0}", item.EnchantCount);

        // upgrade mat icon..
        if (1 >= item.m_nCount || item.EnchantCount != 0)
        {
            // An enchanted item shows its enchant; of the others, only a stack of 2 or more shows
            // its count.
            mEnchantLabel.gameObject.SetActive(item.EnchantCount != 0);
        }
        else
        {
            // The count replaces the enchant text only for unenchanted stacks. For example,
            // EnchantCount 0 with m_nCount 5 reads "5", while EnchantCount 3 reads "+3" whatever
            // the count.
            mEnchantLabel.gameObject.SetActive(true);
            mEnchantLabel.text = string.Format("{0}", item.m_nCount);
        }

        // Both branches set the marker because a reused slot may still show it from an earlier
        // item.
        if (item.IsEnchantMax())
        {
            mMaxIcon.gameObject.SetActive(true);
        }
        else
        {
            mMaxIcon.gameObject.SetActive(false);
        }

        // set usage impossible icon
        if (DnItem.CheckPermitClass(item.m_nClassID, DnActor.s_LocalActor.State.actorType))
        {
            // The marker shows when CheckPermitClass rejects the local actor's type for this
            // item's class ID.
            mImpassibleEquipIcon.gameObject.SetActive(false);
        }
        else
        {
            mImpassibleEquipIcon.gameObject.SetActive(true);
        }

        if (item.m_ItemType == DnItem.ItemType._Rune || item.m_ItemType == DnItem.ItemType._RuneRecipe)
        {
            // Rune icons get a fixed 60x60 scale, while other items resize to their sprite through
            // MakePixelPerfect. The decoration's renderer is set in both branches, which undoes
            // SetInvisible for that widget.
            mIcon.transform.localScale = new Vector3(60, 60, 1);
            mRuneDecoIcon.gameObject.SetActive(true);
            mRuneDecoIcon.enabled = true;
            if (item.m_ItemType == DnItem.ItemType._RuneRecipe) {
                mRuneDecoIcon.spriteName = DnGameAttribute.GetRuneRecipeDecoSpriteName();
            }
            else {
                // A rune's decoration depends on the rune type stored in its table row, looked up
                // by the item's class ID.
                THrune data = Singleton<DnTableMng>.Instance.GetItem<THrune>(item.m_nClassID, false);
                mRuneDecoIcon.spriteName = DnGameAttribute.GetRuneTypeDecoSpriteName((DnItem.RunType)data._RuneType);
            }
        }
        else
        {
            mIcon.MakePixelPerfect();
            mRuneDecoIcon.gameObject.SetActive(false);
            mRuneDecoIcon.enabled = false;
        }
    }

    public void SetItem(THitem item) {
        if (item == null) {
            gameObject.SetActive(false);
            return;
        }

        // Only the table ID carries over, so the new item has whatever enchant and count
        // DnItem.Create gives it, and isClicked is reset to true.
        var di =  DnItem.Create(item.TableID);
        SetItem(di);
    }

    public void EnableBG(bool bEnable)
    {
        mIconBack.enabled = bEnable;
        mBackImage.enabled = bEnable;
    }

    void OnClick()
    {
        // A click does nothing while isClicked is false or no item has been stored.
        if (ItemInfoUI.Instance != null && mItem != null && isClicked)
        {
            // opt 나 max를 내가 가진 파츠리스트에서 파싱해서옴
            DnItem item = DnActor.s_LocalActor.PartsBody.GetParts(mItem);                        
            ItemInfoUI.Instance.Open(item, mItem, true, false, true);
        }
    }

    /// <summary>
    /// Only the dictionary's values are used, and the keys are ignored. A costume item that matches
    /// any of the three set names gets one sprite and returns early, so iteration order does not
    /// change the result. Any other costume item gets a second sprite. Non-costume items keep
    /// whatever badge SetItem set before this call.
    /// </summary>
    public void UpdateCostumeSetIcon(DnItem item) {
        Dictionary<int, string> costumeSets = new Dictionary<int, string>();
        costumeSets.Add(10, "_CostumeSet_Back");
        costumeSets.Add(11, "_CostumeSet_Mask");
        costumeSets.Add(12, "_CostumeSet_Hat");

        foreach (KeyValuePair<int, string> kv in costumeSets) {
            if (item.m_ItemType == DnItem.ItemType._Costume && item.CheckCostumeSet(kv.Value)) {
                mCostumeIcon.spriteName = "Item_ListIcon_07";
                mCostumeIcon.gameObject.SetActive(true);
                return;
            }
        }

        if (item.m_ItemType == DnItem.ItemType._Costume) {
            mCostumeIcon.spriteName = "Item_ListIcon_06";
            mCostumeIcon.gameObject.SetActive(true);
        }
    }
}
