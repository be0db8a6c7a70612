/*
 * Renders one cash store entry from a cashbuy table row and sends its selection to the right
 * popup. SetInfo must supply the row before Start, which fills in the name, icon, price, optional
 * bonus badge, discount badge and amount; an entry with no row stays blank. Both the price display
 * and the selection branch on the purchase type, real money or stone, and stone prices are
 * compared with the player's current cash. The discount is measured against the reference row for
 * the same trade type.
 */
using UnityEngine;

public class CashStoreItem : MonoBehaviour
{
    private THcashbuy itemInfo;

    private UISprite itemIcon;
    private UISprite purchaseIcon;
    private UILabel itemName;
    private UILabel itemPrice;
    private UILabel itemValue;

    private GameObject pivot;

    private UILabel disCount;

    private UISlicedSprite BG3;

    private UILabel purchaseUnitLabel;

    private GameObject m_BonusUI;
    private UILabel m_BonusLabel;

    //===================================================================
    // MonoBehaviour
    //===================================================================
    void Awake()
    {
        // Removing a panel on the entry itself leaves its widgets to be drawn by an enclosing
        // panel.
        UIPanel pan = GetComponent<UIPanel>();
        if (pan != null)
        {
            Destroy(pan);
        }

        itemIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon", false);
        purchaseIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "PurchaseIcon", false);
        purchaseUnitLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "PurchaseUnitLabel", false);
        itemName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Name", false);
        itemPrice = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Price", false);
        itemValue = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Value", false);
        disCount = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "DiscountLabel", false);
        BG3 = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "BG3", false);
        pivot = SundriesFunc.FindChildObject(gameObject, "Pivot");

        m_BonusUI = SundriesFunc.FindChildObject(gameObject, "Bonus");
        m_BonusLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "BonusLabel", false);
    }

    void Start()
    {
        if (itemInfo == null) return;

        // The badge is hidden first and shown again only for a positive bonus.
        if (m_BonusUI)
        {
            m_BonusUI.gameObject.SetActive(false);
        }

        if (itemInfo._BonusValue > 0)
        {
            if (m_BonusUI)
            {
                m_BonusUI.gameObject.SetActive(true);
            }

            if (m_BonusLabel)
            {
                m_BonusLabel.text = string.Format(Singleton<UIStringMng>.Instance.GetString(12055), itemInfo._BonusValue);

            }
        }

        itemName.text = Singleton<UIStringMng>.Instance.GetString(itemInfo._Name);
        SundriesFunc.ChangeSpriteIcon(itemIcon, itemInfo._IconName);

        switch ((PurchaseType)itemInfo._PurchaseType)
        {
            case PurchaseType.RealMoney:
                SundriesFunc.ChangeSpriteIcon(purchaseIcon, DnGameAttribute.GetWealthTypeIconName(WealthType.RealMoney));
                purchaseIcon.enabled = false;
                purchaseUnitLabel.enabled = true;
                itemPrice.text = string.Format("{0:F2}", itemInfo._PurchasePrice);

                break;
            case PurchaseType.DragonStone:
                SundriesFunc.ChangeSpriteIcon(purchaseIcon, DnGameAttribute.GetWealthTypeIconName(WealthType.Cash));
                purchaseIcon.enabled = true;
                purchaseUnitLabel.enabled = false;
                // Argument 1 is an NGUI color tag placed before the amount and closed with [-]. A
                // different color is chosen when the player's cash is below the price.
                itemPrice.text = string.Format("{1}{0:#,0}[-]",
                    itemInfo._PurchasePrice,
                    (Task<PlayerTask>.Instance.Inventory.Cash < itemInfo._PurchasePrice) ? "[FF2020]" : "[FFFFFF]");
                break;
        }

        // The result is a fraction, not a percent.
        float discountRateConvert = CalcDiscountRate();

        if (0.0f == discountRateConvert)
        {
            disCount.enabled = false;
            BG3.enabled = false;
        }
        else
        {
            disCount.enabled = true;
            BG3.enabled = true;

            // Truncates to int. The 0.005 added by CalcDiscountRate makes this round to the
            // nearest percent: 0.2475 becomes 0.2525, shown as 25.
            float discountRate = discountRateConvert * 100.0f;
            int discountInt = (int)discountRate;

            string format = Singleton<UIStringMng>.Instance.GetString(7554);

            disCount.text = string.Format(format, discountInt);
        }

        itemValue.text = string.Format("{0}", itemInfo._TradeValue);
    }

    /// <summary>
    /// Compares this row's price per unit with that of the row the table returns for the same
    /// _TradeType. A result of zero means no badge. That happens when the row matches the
    /// reference, when either trade value is non-positive, when the reference rate is zero, when
    /// this row is not cheaper, or when the saving is under 1%. Example: a per-unit rate at 0.75 of
    /// the reference gives 1 - 0.75 = 0.25, returned as 0.255.
    /// </summary>
    float CalcDiscountRate()
    {
        if (itemInfo._TradeValue <= 0) return 0.0f;

        THcashbuy tData = Singleton<DnTableMng>.Instance.Value2Item<int>("cashbuy",
            "_TradeType",
            itemInfo._TradeType) as THcashbuy;

        if (tData == null) return 0.0f;

        if (tData._TradeValue <= 0) return 0.0f;

        if ((itemInfo._PurchasePrice == tData._PurchasePrice) && (itemInfo._TradeValue == tData._TradeValue)) { return 0.0f; }

        float originRate = tData._PurchasePrice / tData._TradeValue;
        float discountRate = itemInfo._PurchasePrice / itemInfo._TradeValue;

        if (originRate == 0) return 0.0f;
        if (originRate <= discountRate) return 0.0f;

		float discountPrice = 1.0f - (discountRate / originRate);

		if( discountPrice < 0.01f ) return 0.0f;

		discountPrice += 0.005f;

        return discountPrice;
    }

    /// <summary>
    /// The width is the label's relative size along x times its transform's x scale, read after
    /// flagging the label as changed.
    /// </summary>
    float CalcLabelWidth(UILabel label)
    {
        label.MarkAsChanged();

        return label.relativeSize.x * label.transform.localScale.x;
    }

    //===================================================================
    // Public function
    //===================================================================
    public void SetInfo(THcashbuy info)
    {
        // Only stores the row. The display is built in Start, so this call must come before Start
        // runs.
        itemInfo = info;
    }

    //===================================================================
    // Private messsage handler
    //===================================================================
    void OnSelectItem(bool selected)
    {
        // Reacts only to becoming selected.
        if (selected == false) return;

        switch ((PurchaseType)itemInfo._PurchaseType)
        {
            case PurchaseType.RealMoney:
                // Real-money purchases do nothing under the Fenvirio login type.
                if (GameDefine.loginType == LoginType.Fenvirio)
                {
                    return;
                }

                CashStoreBuyConfirmMessageBox.Instance.OpenUI(itemInfo);
                break;
            case PurchaseType.DragonStone:
                // A stone purchase the player cannot afford opens the not-enough popup with the
                // row, instead of the confirm box.
                if (Task<PlayerTask>.Instance.Inventory.Cash < itemInfo._PurchasePrice)
                {
                    CashStoreNotEnoughMessageBox notEnoughMsgBox =
                        MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;

                    notEnoughMsgBox.Set(itemInfo);

                    break;

                }
                else
                {
                    CashStoreBuyConfirmMessageBox.Instance.OpenUI(itemInfo);
                }
                break;
        }
    }
}
