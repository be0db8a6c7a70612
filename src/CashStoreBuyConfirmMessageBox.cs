/*
 * Asks the player to confirm buying a cashbuy table row before any request is sent. OpenUI keeps
 * the row, shows the price side (real money or stone) and the received side (currency title, icon
 * and amount including bonus), then activates the popup. OnOK hides the popup and sends a request
 * that depends on how the row is paid for; OnClose only hides it. Instance is loaded through UIMng
 * by _MY_NAME on first access, and Awake stores the component and caches its widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class CashStoreBuyConfirmMessageBox : MonoBehaviour
{
    public static string _MY_NAME = "GoldCash_addUI_01";

    private static CashStoreBuyConfirmMessageBox m_Instance;

    /// <summary>
    /// Set by OpenUI and read by OnOK, so OnOK relies on OpenUI having run first.
    /// </summary>
    private THcashbuy itemInfo;

    private UISprite purchaseIcon;
    private UILabel purchasePrice;
    private UISprite tradeIcon;
    private UILabel tradeValue;
    private UILabel titleLabel;

    private UILabel purchaseUnitLabel;

    //===================================================================
    // Static member
    //===================================================================
    public static bool _IS_INSTANCED { get { return m_Instance != null; } }

    /// <summary>
    /// Same lazy loading as the complete box: the result is non-null only once Awake has run for
    /// the loaded UI.
    /// </summary>
    public static CashStoreBuyConfirmMessageBox Instance
    {
        get
        {
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }

            return m_Instance;
        }
    }
    //===================================================================
    // MonoBehaviour
    //===================================================================
    void Awake()
    {
        m_Instance = this;

        titleLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Title", false);
        purchaseIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "PurchaseIcon", false);
        purchasePrice = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "PurchasePrice", false);
        purchaseUnitLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "PurchaseUnitLabel", false);
        tradeIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon", false);
        tradeValue = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Value", false);
    }

    //===================================================================
    // Public function
    //===================================================================
    public void OpenUI(THcashbuy info)
    {
        itemInfo = info;

        // Real-money prices hide the currency icon and show the unit label with two decimals, so
        // 4.9 becomes "4.90". Stone prices show the cash icon with grouped digits, such as
        // "1,200". Other purchase types keep the previous display.
        switch ((PurchaseType)itemInfo._PurchaseType)
        {
            case PurchaseType.RealMoney:
                if (purchaseIcon)
                {
                    SundriesFunc.ChangeSpriteIcon(purchaseIcon, DnGameAttribute.GetWealthTypeIconName2(WealthType.RealMoney));
                    purchaseIcon.enabled = false;
                }

                if (purchaseUnitLabel)
                {
                    purchaseUnitLabel.enabled = true;
                }

                if (purchasePrice)
                {
                    purchasePrice.text = string.Format("{0:F2}", itemInfo._PurchasePrice);
                }

                break;
            case PurchaseType.DragonStone:
                SundriesFunc.ChangeSpriteIcon(purchaseIcon, DnGameAttribute.GetWealthTypeIconName2(WealthType.Cash));
                purchaseIcon.enabled = true;
                purchaseUnitLabel.enabled = false;
				purchasePrice.text =  string.Format("{0:#,0}", itemInfo._PurchasePrice);
                break;
        }

        // The title string and icon follow the currency the player receives.
        switch ((PurchaseType)itemInfo._TradeType)
        {
            case PurchaseType.DragonStone:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(5078);
                SundriesFunc.ChangeSpriteIcon(tradeIcon, DnGameAttribute.GetWealthTypeIconName2(WealthType.Cash));
                break;
            case PurchaseType.Gold:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(5079);
                SundriesFunc.ChangeSpriteIcon(tradeIcon, DnGameAttribute.GetWealthTypeIconName2(WealthType.Gold));
                break;
            case PurchaseType.Key:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(5080);
                SundriesFunc.ChangeSpriteIcon(tradeIcon, DnGameAttribute.GetWealthTypeIconName2(WealthType.Key));
                break;
            case PurchaseType.Ticket:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(8678);
                SundriesFunc.ChangeSpriteIcon(tradeIcon, DnGameAttribute.GetWealthTypeIconName2(WealthType.Ticket));
                break;
        }

        if (tradeValue)
        {
            // Shows the total received: a trade value of 1000 with a bonus of 200 appears as
            // "1,200".
            tradeValue.text = string.Format("{0:#,0}", itemInfo._TradeValue + itemInfo._BonusValue);
        }

        gameObject.SetActiveRecursively(true);
    }

    //===================================================================
    // Private messsage handler
    //===================================================================
    void OnOK()
    {
        gameObject.SetActiveRecursively(false);

        // The popup is hidden first, but itemInfo stays set, so this switch still reads the row.
        // Real-money rows go to ItemTask by table ID.
        switch ((PurchaseType)itemInfo._PurchaseType)
        {
            case PurchaseType.RealMoney:

                Dictionary<string, object> param = new Dictionary<string, object>();

                Task<ItemTask>.Instance.RequestCashBuy(itemInfo.TableID, null);
                break;
            case PurchaseType.DragonStone:
                // Stone purchases are recorded on the store UI, whose reply shows what was bought,
                // and exchanged by the server (System/WEALTH_EXCHANGE).
                CashStoreUI.Instance.requestPurchaseTableID = itemInfo.TableID;
                DnReqSystemWealthExchange kRequest = new DnReqSystemWealthExchange();
                kRequest.m_nTableID = itemInfo.TableID;
                Singleton<PmNetworkManager>.Instance.SendWebPacketSystem(DnProtocol.eSubCommand_System.WEALTH_EXCHANGE, kRequest);
                break;
        }
    }

    void OnClose()
    {
        gameObject.SetActiveRecursively(false);
    }
}
