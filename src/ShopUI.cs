/*
 * Root shop window. Instance asks UIMng to load the window on first use and returns what Awake
 * stored. Open records the main and purchase categories, activates the window and raises a flag,
 * so the next Update rebuilds the main tabs. Close tears down the sub tabs, main tabs and store
 * page before deactivating. OnHelp picks a help key from the current categories, and TabUI keeps a
 * tab sprite's color so EnableTab can dim it.
 */
using UnityEngine;

public class ShopUI : MonoBehaviour
{
    public const bool ENABLE_TAB_DRAGONSTONE = true;

    private static ShopUI m_Instance;
    public static string _MY_NAME = "ShopUI";

    public const eMAIN_CATEGORY_TYPE DEFAULT_MAIN_CATEGORY_TYPE = eMAIN_CATEGORY_TYPE.SPECIAL;
    public const ePURCHASE_CATEGORY_TYPE DEFAULT_PURCHASE_CATEGORY_TYPE = ePURCHASE_CATEGORY_TYPE.DRAGONSTONE;

    /// <summary>
    /// Current main and purchase categories; Open and the tab scripts write them, and ShopSubTab
    /// and OnHelp read them.
    /// </summary>
    public eMAIN_CATEGORY_TYPE m_eMainCategoryType = DEFAULT_MAIN_CATEGORY_TYPE;
    public ePURCHASE_CATEGORY_TYPE m_ePurchaseType = DEFAULT_PURCHASE_CATEGORY_TYPE;

    ShopMainTab mShopMainTab;
    ShopSubTab mShopSubTab;

    bool mInitShopUI;
    bool mInitGachaUI;
    public bool mIsOpen;
    UILabel mSubTabLabel;

    CashStoreUI.StoreItemUIType mInitTab;

    public class TabUI
    {
        public UICheckbox mButton;
        public UISprite mSprite;
        public Color mColor;

        public void Init(GameObject gameObject, string tabName)
        {
            mButton = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, tabName, false);
            if (mButton != null)
            {
                mSprite = SundriesFunc.GetComponentInChildren<UISprite>(mButton.gameObject, "Inactive", false);
                if (mSprite != null)
                {
                    // Original color, kept so EnableTab can restore it after dimming.
                    mColor = mSprite.color;
                }
            }
        }
    }

    public static bool _IS_INSTANCED
    {
        get { return m_Instance != null; }
    }

    public static ShopUI Instance
    {
        get
        {
            // When no instance exists yet, UIMng is asked to load the window named _MY_NAME. The
            // result is still null when UIMng itself is missing.
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;

        mShopMainTab = SundriesFunc.GetComponentInChildren<ShopMainTab>(gameObject, "ShopMainTab", false);
        mShopSubTab = SundriesFunc.GetComponentInChildren<ShopSubTab>(gameObject, "ShopSubTab", false);
        mSubTabLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ShopSubTabLabel", false);
    }

    // 용혈석 탭 활성화/비활성화.
    void EnableTab(TabUI tab, bool enable)
    {
        // Nothing changes when the tab is already in the requested state, so repeated calls never
        // dim twice.
        if (tab.mButton.enabled == enable)
            return;

        tab.mButton.enabled = enable;

        if (enable)
        {
            tab.mSprite.color = tab.mColor;
        }
        else
        {
            // Multiplying a Color scales all four channels, so white (1,1,1,1) becomes
            // (0.7,0.7,0.7,0.7) and the sprite also turns partly transparent.
            tab.mSprite.color = tab.mColor * 0.7f;
        }
    }

    // initialize
    public void Open(
        CashStoreUI.StoreItemUIType storeType,
        eMAIN_CATEGORY_TYPE eMainType = eMAIN_CATEGORY_TYPE.SPECIAL,
        ePURCHASE_CATEGORY_TYPE ePurchaseType = ePURCHASE_CATEGORY_TYPE.DRAGONSTONE)
    {
        if (HUD_Quick_Menu.Instance != null)
        {
            // Closes the quick menu first, when one exists.
            HUD_Quick_Menu.Instance.Close_OpenBtn(null);
        }
        
        m_eMainCategoryType = eMainType;
        m_ePurchaseType = ePurchaseType;

        DnGUITools.SetActive(gameObject, true);

        mInitGachaUI = false;
        mInitTab = storeType;
        // The main tabs are built in Update rather than here.
        TurnOnInitShopUI();
        mIsOpen = true;
    }
    public void Close()
    {
        // Sub tabs are closed before main tabs, and the store page is terminated before the window
        // is deactivated.
        mShopSubTab.Close();
        mShopMainTab.Close();
        CashStoreUI.Instance.Term();
        DnGUITools.SetActive(gameObject, false);
        mIsOpen = false;
    }

    public void OnClose()
    {
        Close();
    }
    
    void Update()
    {
        if (gameObject.active == false)
            return;

        //  현재 UI가 Activate 인 경우에만 작동
        if (mInitShopUI == true)
        {
            // Rebuilds once, then clears the flag so later frames skip it.
            InitShopUI();
            mInitShopUI = false;
            return;
        }
    }
    public void TurnOnInitShopUI()
    {
        mInitShopUI = true;
    }

    public void TurnOnInitGachaUI()
    {
        mInitGachaUI = true;
    }

    public void SetSubTabLabel(string str)
    {
        mSubTabLabel.text = str;
    }

    void InitShopUI()
    {
        // CashStore UI 초기화
        mShopMainTab.Close();
        // Old main tabs are closed before Init builds new ones from the ShopTabItem prefab.
        mShopMainTab.Init(
            Singleton<EtResMng>.Instance.Load<GameObject>("UI/ShopTabItem"));
    }

    void OpenInventory()
    {
        Debug.Log("OpenInventory");
    }
    
    public ShopGacha GetShopGacha()
    {
        return null;
    }

    public bool IsShopGachaVisible()
    {
        return true;
    }

    void OnHelp()
    {
        if (Task<OperatorTask>.Instance == null)
            return;


        // Purchase pages use one help key per purchase type, and other purchase types show
        // nothing. Every other main category uses the general Shop key.
        if (m_eMainCategoryType == eMAIN_CATEGORY_TYPE.PURCHASE)
        {
            switch (m_ePurchaseType)
            {
                case ePURCHASE_CATEGORY_TYPE.DRAGONSTONE:
                    Task<OperatorTask>.Instance.OnUIHelp("Shop_Cash");
                    break;
                case ePURCHASE_CATEGORY_TYPE.KEY:
                    Task<OperatorTask>.Instance.OnUIHelp("Shop_Key");
                    break;
                case ePURCHASE_CATEGORY_TYPE.TICKET:
                    Task<OperatorTask>.Instance.OnUIHelp("Shop_Ticket");
                    break;
            }
        }
        else
        {
            Task<OperatorTask>.Instance.OnUIHelp("Shop");
        }
    }
}
