/*
 * Builds the sub-category tabs under the selected main shop tab. Init reads the itemstorecategory
 * rows of one main category and turns them into tabs stacked downward. A RANDOM-type row instead
 * switches the panel to the black market, starts a one-second reset countdown and stops the loop.
 * Close cancels the countdown and clears the tabs, and OnForceRenewal pays for an early market
 * reset. The static Instance is set in Awake and is used by the tab and store-item scripts.
 */
using UnityEngine;
public class ShopSubTab : MonoBehaviour
{
    static int m_nTabCount = 1;  // count 0이면 초기화된 것 1이면, 초기화 된탭 1부터 시작.
    /// <summary>
    /// Vertical step between tabs: tab n sits at tabItem_Default_Pos plus n-1 steps, so tab 3 has y
    /// = 38 - 164 = -126.
    /// </summary>
    private const float tabItem_H = -82.0f;
    public static ShopSubTab Instance;
    GameObject mShopTabObj;
    GameObject mBlackMarketUI;
    GameObject mShopSubTabObj;
    EtTable mCategorytable;
    Vector3 tabItem_Default_Pos = new Vector3(-232.0f, 38.0f, 0.0f);
    UILabel mResetValue;
    UILabel mResetTime;
    UIPanel mForceRenewalOut;
    int m_mElapsedTime;


    /// <summary>
    /// Running number appended to tab names; Init resets it to 1.
    /// </summary>
    private int m_nNum = 1;


    void Awake()
    {
        Instance = this;

        mResetTime = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "TimeLabel", false);
        mResetValue = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "LabelResetValue", false);
        mForceRenewalOut = SundriesFunc.GetComponentInChildren<UIPanel>(gameObject, "ForceRenewalOut", false);
    }

    void Start()
    {
        if (mResetValue)
            mResetValue.text = GameModifire.RANDOM_ITEMSTORE_RESET_COST.ToString();
    }

    void DrawResetTime()
    {
        // RemainResetSeconds is shown as hours, minutes and seconds, with whole days dropped. For
        // 90061 seconds, 90061 % 86400 = 3661 gives 1 hour, 1 minute and 1 second, shown as
        // 01:01:01.
        m_mElapsedTime = Task<ItemStoreTask>.Instance.RandomItem.RemainResetSeconds;
        mResetTime.text = string.Format("{0:00}:{1:00}:{2:00}",
                                                     (int)(((m_mElapsedTime) % 86400) / 3600),
                                                     (int)((m_mElapsedTime % 3600) / 60),
                                                     (int)((m_mElapsedTime % 60)));
    }

    public void Init(int mainCategoryID)
    {
        // Tab positions and default selection both start over from index 1.
        m_nTabCount = 1;

        // 서브 카테고리 리스트 가져오기
        if (mCategorytable == null)
            mCategorytable = Singleton<DnTableMng>.Instance.GetTable("itemstorecategory");

        System.Collections.Generic.List<ITableHeader> categoryList = mCategorytable.Value2ItemList<int>("_MainCategory", mainCategoryID, false, false);
        // 블랙마켓 UI 위치 찾기
        mBlackMarketUI = SundriesFunc.FindChildObject(gameObject, "BlackMarket");

        mShopSubTabObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/ShopSubTabItem");

        if (mBlackMarketUI)
            mBlackMarketUI.SetActiveRecursively(false);

        m_nNum = 1;

        // 서브 카테고리 리스트 만큼
        for (int i = 0; i < categoryList.Count; i++)
        {
            THitemstorecategory tableInfo = categoryList[i] as THitemstorecategory;
            // A RANDOM store-type row replaces the tab list with the black market view. Rows
            // before it may already have become tabs, and rows after it are never read.
            if (tableInfo._StoreType == (int)eSTORE_TYPE.RANDOM)
            {
                CashStoreUI.Instance.SetStoreType((eSTORE_TYPE)tableInfo._StoreType);

                // Ticks immediately, then every second, until Close cancels it.
                InvokeRepeating("DrawResetTime", 0.0f, 1.0f);
                if (mBlackMarketUI)
                    mBlackMarketUI.SetActiveRecursively(true);

                if (mForceRenewalOut)
                    mForceRenewalOut.gameObject.SetActiveRecursively(false);

                // initialize
                CashStoreUI.Instance.Init(CashStoreUI.StoreItemUIType.RandomMarket, tableInfo.TableID);
                break;
            }
            else
            {
                AddTabObject(tableInfo);
            }
        }
    }
    public void Close()
    {
        m_nTabCount = 1;

        CancelInvoke("DrawResetTime");
        // Destroy is deferred to the end of the frame, so child indices stay valid during this
        // loop. The BlackMarket child is only hidden, because Init looks it up again by name.
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            if (transform.GetChild(i).gameObject.name == "BlackMarket")
                transform.GetChild(i).gameObject.SetActiveRecursively(false);
            else
                Destroy(transform.GetChild(i).gameObject);
        }
    }

    public void SetForceRenewalOut(bool b)
    {
        if (mForceRenewalOut)
            mForceRenewalOut.gameObject.SetActiveRecursively(b);
    }

    // 블랙마켓 즉시탭
    void OnForceRenewal()
    {
        // A reset costs RANDOM_ITEMSTORE_RESET_COST cash. A shortfall opens the not-enough box for
        // that amount; otherwise the reset request is sent and the store entries start shuffling.
        if (Task<PlayerTask>.Instance.Inventory.Cash < GameModifire.RANDOM_ITEMSTORE_RESET_COST)
        {
            CashStoreNotEnoughMessageBox cashStoreNotEnoughMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
            cashStoreNotEnoughMessageBox.Set(PurchaseType.DragonStone, GameModifire.RANDOM_ITEMSTORE_RESET_COST, string.Empty);
        }
        else
        {
            Task<ItemStoreTask>.Instance.RandomItem.RequestReset(eRANDOM_ITEM_STORE_RENEW_MODE.CASH);
            CashStoreUI.Instance.ActiveShake();
        }
    }

    void AddTabObject(THitemstorecategory info)
    {
        // In the PURCHASE main category only the first row gets a tab, since the count is 2 or
        // more after that.
        if (ShopUI.Instance.m_eMainCategoryType == eMAIN_CATEGORY_TYPE.PURCHASE && m_nTabCount != 1)
            return;

        // Create Tap Object
        GameObject tapObj = DnGUITools.AddChildItem(gameObject, mShopSubTabObj);
        if (tapObj == null)
        {
            Debug.Log("tapObj == null");
            return;
        }

        // Data Setting
        ShopSubTabItem itemComponent = tapObj.GetComponent<ShopSubTabItem>();
        itemComponent.name += m_nNum++;

        if (itemComponent)
            itemComponent.InitTap(info);

        tapObj.transform.localPosition = tabItem_Default_Pos + Vector3.up * (tabItem_H * (m_nTabCount - 1));

        UICheckbox checkbox = tapObj.GetComponent<UICheckbox>();
        if (checkbox != null)
        {
            checkbox.radioButtonRoot = transform;

            // 기본 탭은 구매-자주사용하는 아이템으로 설정
            int defaultTapIndex = 1;

            if (ShopUI.Instance.m_eMainCategoryType == eMAIN_CATEGORY_TYPE.PURCHASE)
                defaultTapIndex = (int)ShopUI.Instance.m_ePurchaseType;

            // Outside PURCHASE the first tab is checked; in PURCHASE it is the tab whose index
            // equals the purchase type's enum value. The checked tab's OnActivate is called
            // directly so its store page loads.
            if (m_nTabCount == defaultTapIndex)
            {
                checkbox.isChecked = true;
                itemComponent.OnActivate(true);
            }
            else
            {
                checkbox.isChecked = false;
            }
        }
        // Counted only for tabs actually created, since the early returns above skip it.
        m_nTabCount++;
    }
}
