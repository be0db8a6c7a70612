/*
 * Runs the crafting window as a lazily loaded singleton with two tabs, a crafting panel and a
 * break-up panel, found by child name in Awake. Open shows the window with the craft tab selected.
 * SelectCraftTabOpen first seeds the craft panel's category and then calls Open. Close clears both
 * panels before hiding. Tab items elsewhere reach the craft panel through Instance.GetCraftUI().
 */
using UnityEngine;

/// <summary>
/// Adds a minimum and a maximum result amount to DnItem; both are auto-properties that start at 0.
/// </summary>
public class DnResultItem : DnItem
{
    public DnResultItem() { }

    public int m_nResultItemAmount_Min
    {
        get;
        set;
    }

    public int m_nResultItemAmount_Max
    {
        get;
        set;
    }
}

public class CraftInfoUI : LobbyMenuUI
{
    private static CraftInfoUI m_Instance;
    private BreakUpUI m_BreakUpUI;        //분해
    private CraftUI m_CraftUI;            //제작
    private UICheckbox m_DefaultTab;

    public static string _MY_NAME = "CraftInfoUI";
    public static bool _IS_INSTANCED
    {
        get { return m_Instance != null; }
    }
    public static CraftInfoUI Instance
    {
        get
        {
            // When no instance exists yet, asks UIMng to load the window inactive; m_Instance is
            // only set when this component's Awake runs.
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }

            return m_Instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        m_Instance = this;

        m_BreakUpUI = SundriesFunc.GetComponentInChildren<BreakUpUI>(this.gameObject, "BreakUpUI");
        m_CraftUI = SundriesFunc.GetComponentInChildren<CraftUI>(this.gameObject, "CraftUI");

        m_DefaultTab = SundriesFunc.GetComponentInChildren<UICheckbox>(this.gameObject, "Checkbox_Craft");
    }

    public override void Open()
    {
        // base.Open runs before the active check, so it runs again on every call, even when the
        // window is already showing.
        base.Open();

        // An already open window keeps its current tab and lists untouched.
        if (DnGUITools.IsActive(this.gameObject))
        {
            return;
        }

        //버튼 초기화
        if (m_DefaultTab)
        {
            m_DefaultTab.StartCheck();
        }

        DnGUITools.SetActive(this.gameObject, true);

        // Break-up is hidden before craft is shown, so only the craft panel is visible and only
        // its list is refreshed.
        this.OnCheckBox_BreakUp(false);
        this.OnCheckBox_Craft(true);
    }

    public void SelectCraftTabOpen(eCRAFT_MAINCATEGORY_TYPE mainCategoryType, int subCategoryType = 1)
    {
        if (m_CraftUI)
        {
            // Sets the category before Open; if the window is already active, Open returns early
            // and does not refresh the list.
            m_CraftUI.SetInitDefault(mainCategoryType, subCategoryType, eCRAFT_CATEGORYID_TYPE.CATEGORYID_1);
        }

        this.Open();
    }

    private void OnClose()
    {
        this.Close();
    }

    public override void Close()
    {
        // Both panels are cleared so the next Open starts from empty lists.
        if (m_BreakUpUI)
        {
            m_BreakUpUI.Clear();
        }
        if (m_CraftUI)
        {
            m_CraftUI.Clear();
        }

        DnGUITools.SetActive(this.gameObject, false);

        base.Close();
    }

    public BreakUpUI GetBreakUpUI()
    {
        return m_BreakUpUI;
    }

    public CraftUI GetCraftUI()
    {
        return m_CraftUI;
    }

    private void OnCheckBox_Craft(bool b)
    {
        if (m_CraftUI) m_CraftUI.gameObject.SetActive(b);

        // The list is refreshed only when the tab is shown, not when it is hidden.
        if (m_CraftUI && b)
        {
            m_CraftUI.RefreshList(true);
        }
    }

    private void OnCheckBox_BreakUp(bool b)
    {
        if (m_BreakUpUI) m_BreakUpUI.gameObject.SetActive(b);

        if (m_BreakUpUI && b)
        {
            m_BreakUpUI.RefreshList();
        }
    }
}
