/*
 * Shows one entry of a house decoration or paint shop list and drives the house preview from it.
 * Start fills the entry's labels and icon from the public item, turns unaffordable prices red, and
 * builds an attribute line from the cashshop and npcstatus tables. Checking the entry switches
 * houseBase into the matching edit mode and enables or disables the make button, whose original
 * caption is cached so it can be restored. Making the item applies it to the farm UI's structure
 * and refreshes the preview price. item and houseBase must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

class CashItemItem : MonoBehaviour
{
    public CashTask.CashItemInfo item;
    public DnHouseBase houseBase;

    UILabel mName;
    UILabel mCash;
    UILabel mGold;
    UILabel mAttribute;

    UISprite mIcon;
    DnObjectCheckBox mObjCheckBox;

    UIImageButton mimgbtnMake;
    string mMakeText;

    /// <summary>
    /// The cash and gold labels are optional children and are null-checked, but the name, icon and
    /// make button children must exist.
    /// </summary>
    void Start()
    {
        mName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Name", false);
        mCash = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Cash", false);
        mGold = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Gold", false);
        mIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon", false);
        mAttribute = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Attribute", false);
        mimgbtnMake = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Btn_Make", true);
        mObjCheckBox = SundriesFunc.GetComponent<DnObjectCheckBox>(gameObject);

        mObjCheckBox.rootRatioObject = (transform.parent);

        SundriesFunc.ChangeSpriteIcon(mIcon, item.iconName);

        mName.text = item.name;

        if (null != mCash)
            mCash.text = item.nCash.ToString();

        if (null != mGold)
            mGold.text = item.nGold.ToString();

        OnUpdateEnoughCashGlod();

        mAttribute.text = string.Empty;

        // The description string gets the attribute percentage. The attribute text stays empty
        // when no npcstatus row matches.
        THcashshop tData = Singleton<DnTableMng>.Instance.GetItem<THcashshop>(item.itemID);

        float att = 0;

        List<ITableHeader> attTable = Singleton<DnTableMng>.Instance.Value2ItemList<int>("npcstatus", "_NpcStatus",
            tData._Attribute1);

        if (null != attTable)
        {
            // Only the first row whose _Value equals _AttributeValue1 is used. With _Reference 0
            // the ratio counts as a reduction, so _Ratio 0.25 gives (1 - 0.25) * 100 = 75;
            // otherwise it gives 25. The value is floored before formatting.
            foreach (THnpcstatus d in attTable)
            {
                if (tData._AttributeValue1 == d._Value)
                {
                    if (d._Reference == 0)
                        att = (1.0f - d._Ratio) * 100.0f;
                    else
                        att = d._Ratio * 100.0f;

                    if (null != mAttribute)
                        mAttribute.text = string.Format(Singleton<UIStringMng>.Instance.GetString(tData._Description), Mathf.Floor(att));

                    break;
                }
            }
        }
    }

    /// <summary>
    /// When checked, the house enters deco edit mode for the item's group, or paint mode. If the
    /// current edit slot cannot take the item, the make button is disabled and its label is
    /// swapped. A later selection that fits re-enables the button and restores the caption. The
    /// icon is hidden while the entry is checked.
    /// </summary>
    void OnSelectItem(bool bChecked)
    {
        if (bChecked)
        {
            switch (item.category)
            {
                case DnShop_Common.Category.Deco:
                    houseBase.ToggleEditMode(true, ((CashTask.DecoCashItemInfo)item).groupID);
                    break;
                case DnShop_Common.Category.Paint:
                    houseBase.ToggleEditMode(false);
                    break;
            }

            if (houseBase && !houseBase.CanAddDeco(houseBase.FindEditModeIndex(), item.targetItemID))
            {
                mimgbtnMake.enabled = false;

                UILabel label = SundriesFunc.GetComponent<UILabel>(mimgbtnMake.gameObject);
                if (null != label)
                {
                    // The caption is cached only once, so repeated blocked selections never
                    // overwrite the original with the replacement text.
                    if (null == mMakeText)
                        mMakeText = label.text;
                    label.text = Singleton<UIStringMng>.Instance.GetString(6536);
                }
            }
            else if (null != mimgbtnMake && !mimgbtnMake.enabled)
            {
                mimgbtnMake.enabled = true;

                UILabel label = SundriesFunc.GetComponent<UILabel>(mimgbtnMake.gameObject);
                if (null != label && null != mMakeText)
                {
                    label.text = mMakeText;
                }
            }

            mIcon.enabled = false;
        }
        else
        {
            mIcon.enabled = true;
        }
    }

    /// <summary>
    /// This only sets the labels red; it never sets them back when funds become sufficient.
    /// </summary>
    public void OnUpdateEnoughCashGlod()
    {
        if (null != mCash && false == Task<PlayerTask>.Instance.Inventory.IsEnoughCash(item.nCash))
        {
            mCash.color = Color.red;
        }
        if (null != mGold && false == Task<PlayerTask>.Instance.Inventory.IsEnoughGold(item.nGold))
        {
            mGold.color = Color.red;
        }
    }

    void OnMakeItem()
    {
        // The target comes from FarmBaseUI, not from the houseBase field. Paint is always applied
        // at index 0.
        DnHouseBase house = FarmBaseUI.Instance.mStructure as DnHouseBase;

        if (null == house)
        {
            Debug.Log("Failed!! FarmBaseUI.mStructure == null!!");
            return;
        }

        switch (item.category)
        {
            case DnShop_Common.Category.Deco:
                house.AttachDeco(false, house.FindEditModeIndex(), item.targetItemID);
                break;
            case DnShop_Common.Category.Paint:
                house.ChangePaint(0, item.targetItemID);
                break;
        }

        HouseDecoButtonUI.Instance.UpdatePreviewPrice();
    }
}
