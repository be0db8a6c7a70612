/*
 * Drives one sub-category tab button. InitTap keeps the category row, shows its icon when the row
 * names one, and sets the label from the string table. OnActivate is called by the radio checkbox
 * and by ShopSubTab for the default tab. It sets the store type and reloads CashStoreUI, choosing
 * the Key, DragonStone or Ticket page for PURCHASE rows and the Market page otherwise.
 */
using UnityEngine;

public class ShopSubTabItem : MonoBehaviour
{
    int nTapID;
    UISlicedSprite mIcon;
    UILabel mLabel;
    THitemstorecategory mInfo;

    void Awake()
    {
        mIcon = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "SubTabIcon", false);
        mLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SubTabLabel", false);
    }

    public void InitTap(THitemstorecategory info)
    {
        mInfo = info;
        nTapID = info._SubCategory;

        if (mIcon)
        {
            // An icon name of one character or less counts as none: the icon is hidden and the
            // label centred. With an icon, the label is pivoted left.
            if (info._SubIconName.Length > 1)
            {
                mIcon.gameObject.SetActive(true);
                mIcon.spriteName = info._SubIconName;

                if (mLabel)
                {
                    mLabel.pivot = UIWidget.Pivot.Left;
                }
            }
            else
            {
                mIcon.gameObject.SetActive(false);

                if (mLabel)
                {
                    mLabel.pivot = UIWidget.Pivot.Center;
                }
            }
        }

        if (mLabel)
            mLabel.text = Singleton<UIStringMng>.Instance.GetString(info._SubName);
    }
    //ShopUI에서 OnActivate ..< Yes, <Radio Button 스크립트에서 자동 실행
    public void OnActivate(bool b)
    {
        // Deactivation does nothing; the newly checked tab does the work.
        if (b == true)
        {
            if (mInfo != null)
            {
                CashStoreUI.Instance.SetStoreType((eSTORE_TYPE)mInfo._StoreType);

                if (mInfo._MainCategory == (int)eMAIN_CATEGORY_TYPE.PURCHASE)
                {
                    // A PURCHASE sub-category outside these three only sets the store type.
                    switch ((ePURCHASE_CATEGORY_TYPE)mInfo._SubCategory)
                    {
                        case ePURCHASE_CATEGORY_TYPE.KEY:
                            ShopUI.Instance.m_ePurchaseType = ePURCHASE_CATEGORY_TYPE.KEY;
                            CashStoreUI.Instance.Init(CashStoreUI.StoreItemUIType.Key);
                            break;
                        case ePURCHASE_CATEGORY_TYPE.DRAGONSTONE:
                            ShopUI.Instance.m_ePurchaseType = ePURCHASE_CATEGORY_TYPE.DRAGONSTONE;
                            CashStoreUI.Instance.Init(CashStoreUI.StoreItemUIType.DragonStone);
                            break;
                        case ePURCHASE_CATEGORY_TYPE.TICKET:
                            ShopUI.Instance.m_ePurchaseType = ePURCHASE_CATEGORY_TYPE.TICKET;
                            CashStoreUI.Instance.Init(CashStoreUI.StoreItemUIType.Ticket);
                            break;
                    }

                }
                else
                {
                    CashStoreUI.Instance.Init(CashStoreUI.StoreItemUIType.Market, mInfo.TableID);
                    // Market pages also reset ShopUI's purchase type to DRAGONSTONE.
                    ShopUI.Instance.m_ePurchaseType = ePURCHASE_CATEGORY_TYPE.DRAGONSTONE;
                }
            }
        }
    }
}
