/*
 * Confirms a finished purchase or exchange in a popup that shows the received currency, the amount
 * and a particle effect. The static Instance asks UIMng to load the UI by _MY_NAME when none
 * exists, and Awake registers the component and caches its labels, icon and effect prefab. Either
 * OpenUI overload fills the title and icon from the currency type, formats the amount, activates
 * the whole object and spawns the effect; OnOK hides it again. Only the first overload can show
 * the gold bonus line.
 */
using UnityEngine;

public class CashStoreBuyCompleteMessageBox : MonoBehaviour
{
    public static string _MY_NAME = "GoldCash_addUI_02";

    private static CashStoreBuyCompleteMessageBox m_Instance;

    private UILabel titleLabel;
    private UISprite icon;
    private UILabel value;
    private UILabel m_InfoGoldLabel;

    private GameObject mgoEffect;

    //===================================================================
    // Static member
    //===================================================================
    public static bool _IS_INSTANCED { get { return m_Instance != null; } }

    /// <summary>
    /// Returns m_Instance after the load request, so the result is non-null only if loading has
    /// already run Awake.
    /// </summary>
    public static CashStoreBuyCompleteMessageBox Instance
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
        icon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon", false);
        value = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Value", false);
        m_InfoGoldLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "InfoGoldLabel", false);

        // The prefab is loaded once here, and PlayEffect clones it on each open.
        mgoEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect03_prefab", false);
    }

    // Gold의 경우 1배율 이상이면, 별도의 메시지를 나타낸다.
    public void OpenUI(byte wealthType, int tradeValue, int magnification)
    {
        if (0 == wealthType)
            return;

        switch ((WealthType)wealthType)
        {
            case WealthType.Gold:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(11745);
                SundriesFunc.ChangeSpriteIcon(icon, DnGameAttribute.GetWealthTypeIconName(WealthType.Gold));
                break;
            case WealthType.Key:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(11746);
                SundriesFunc.ChangeSpriteIcon(icon, DnGameAttribute.GetWealthTypeIconName(WealthType.Key));
                break;
            case WealthType.Ticket:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(11747);
                SundriesFunc.ChangeSpriteIcon(icon, DnGameAttribute.GetWealthTypeIconName(WealthType.Ticket));
                break;
        }

        // Groups thousands, so 1234567 becomes "1,234,567".
        value.text = string.Format("{0:#,0}", tradeValue);

        gameObject.SetActiveRecursively(true);

        // For gold with a magnification of 3, the info label shows its format string filled with
        // 3. Any other case hides the label so a line from an earlier open does not linger.
        if (magnification > 1 && wealthType == (byte)(WealthType.Gold))
        {
            if (m_InfoGoldLabel)
            {
                m_InfoGoldLabel.gameObject.SetActive(true);
                m_InfoGoldLabel.text = string.Format(Singleton<UIStringMng>.Instance.GetString(11748), magnification);
            }
        }
        else
        {
            if (m_InfoGoldLabel)
            {
                m_InfoGoldLabel.gameObject.SetActive(false);
            }
        }

        PlayEffect();
    }

    /// <summary>
    /// Table-row variant: the currency comes from _TradeType and the amount from _TradeValue
    /// without any bonus. The gold bonus line is always hidden, and a null row is ignored.
    /// </summary>
    public void OpenUI(THcashbuy info)
    {
        if (info == null) return;

        switch ((PurchaseType)info._TradeType)
        {
            case PurchaseType.DragonStone:            
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(5081);
                SundriesFunc.ChangeSpriteIcon(icon, DnGameAttribute.GetWealthTypeIconName(WealthType.Cash));
                break;
            case PurchaseType.Gold:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(11745);
                SundriesFunc.ChangeSpriteIcon(icon, DnGameAttribute.GetWealthTypeIconName(WealthType.Gold));
                break;
            case PurchaseType.Key:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(11746);
                SundriesFunc.ChangeSpriteIcon(icon, DnGameAttribute.GetWealthTypeIconName(WealthType.Key));
                break;
            case PurchaseType.Ticket:
                titleLabel.text = Singleton<UIStringMng>.Instance.GetString(11747);
                SundriesFunc.ChangeSpriteIcon(icon, DnGameAttribute.GetWealthTypeIconName(WealthType.Ticket));
                break;
        }

        value.text = string.Format("{0:#,0}", info._TradeValue);
        gameObject.SetActiveRecursively(true);

        if (m_InfoGoldLabel)
        {
            m_InfoGoldLabel.gameObject.SetActive(false);
        }

        PlayEffect();
    }

    void OnOK()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Each call creates a new effect instance, and nothing here destroys earlier ones. The clone
    /// is moved to the gui layer, parented under this popup, and placed at Panel_Back's local
    /// position with z reduced by one.
    /// </summary>
    void PlayEffect()
    {
        GameObject goEffect = SundriesFunc.Instantiate(mgoEffect);
        if (null == goEffect)
            return;

        SundriesFunc.ChangeLayer(goEffect, "gui", null);

        UIPanel pan = SundriesFunc.GetComponentInChildren<UIPanel>(gameObject, "Panel_Back", false);

        goEffect.transform.parent = transform;
        goEffect.transform.localPosition = new Vector3(
            pan.transform.localPosition.x, pan.transform.localPosition.y, pan.transform.localPosition.z - 1.0f);
    }
}
