/*
 * A farm item slot whose Start finds its child labels and sprites by name, hides the grade icons
 * and the lock icon, and gives its check box the parent transform as root. Lock sets the lock flag
 * and swaps the visible widgets between a locked look (lock icon and level) and an unlocked look
 * (time, price and gold icon). The drag code reads IsLock to refuse drags and drops, and reads
 * farmElementID as the grow request and info panel key.
 */
using UnityEngine;

internal class GrowItem : MonoBehaviour
{
    private void Start()
    {
        mproduceTime = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Time");
        mcostInstantFinishPrice = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Price");
        mLockLevel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Lock");
        mLockIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "LockIcon");
        mCostGoldIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CostGoldIcon");
        mCostPriceBack = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SlicedSprite (common_line_message_win)");

        // item icon grade
        mIcon1 = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "icon_01");
        mIcon2 = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "icon_02");
        mIcon3 = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "icon_03");
        // Grade icons start hidden and are only shown if something enables them later.
        mIcon1.enabled = false;
        mIcon2.enabled = false;
        mIcon3.enabled = false;

        mObjCheckBox = SundriesFunc.GetComponent<DnObjectCheckBox>(gameObject);
        mObjCheckBox.rootRatioObject = this.transform.parent;

        // The lock icon starts hidden, so the slot looks unlocked until Lock(true) runs.
        mLockIcon.gameObject.SetActiveRecursively(false);
    }
    
    //! 농작물 Lock(잠금 아이콘 부여)
    private void Lock(bool bLock)
    {
        mbLock = bLock;
        // Locking forces the check box to eDisable, but unlocking leaves the check state as it is.
        if( mbLock && null != mObjCheckBox )
            mObjCheckBox.CheckState = DnObjectCheckBox.ECheckState.eDisable;

        mLockIcon.gameObject.SetActiveRecursively(bLock);
        mLockLevel.gameObject.SetActiveRecursively(bLock);
        mproduceTime.gameObject.SetActiveRecursively(!bLock);
        // While locked this is always hidden; when unlocked it shows only for non-cash items, so
        // with bLock false and mbCashItem true it stays hidden.
        mCostGoldIcon.gameObject.SetActiveRecursively( bLock ? false : !mbCashItem );
        
        // The price widgets are toggled with enabled, while the other widgets are toggled by
        // activating their GameObjects.
        mcostInstantFinishPrice.enabled = ! bLock;
        mCostPriceBack.enabled = ! bLock;
    }
    
    //! 농작물 선택에 따른 이벤트
    private void OnSelectItem(bool bCheck)
    {
        if (bCheck)
        {
            // Only a check opens the info panel, on the Farm tab for this item; an uncheck does
            // nothing.
            ElementInfoUI _elementInfoUI = SundriesFunc.GetComponent<ElementInfoUI>(FarmBaseUI.Instance.mgoFarmInfoUI);
            if (null != _elementInfoUI)
                _elementInfoUI.Open(true, farmElementID, DnStructureBase.TabGroupType.Farm);
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    //For Drag & Drop
    public bool IsLock { get { return mbLock; } }

    public bool bNew = false;
    
    //For Drag & Drop
    UILabel mproduceTime = null;
    UILabel mcostInstantFinishPrice = null;
    UILabel mLockLevel = null;
    UISprite mLockIcon = null;
    UISprite mCostGoldIcon = null;
    UISprite mCostPriceBack = null;
    DnObjectCheckBox mObjCheckBox = null;

    // Grade
    UISprite mIcon1 = null;
    UISprite mIcon2 = null;
    UISprite mIcon3 = null;

    bool mbCashItem = false;
    bool mbLock = false;

    public int farmElementID;
}
