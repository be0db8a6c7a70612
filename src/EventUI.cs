/*
 * Event window with one tab button per eEvent value; the selected tab is green and the others
 * blue. Show and tab clicks both go through SetEvent, which ignores a repeat selection, reloads
 * the slot list and refreshes the title. The selected tab is kept in a static property so
 * EventUI_LoadSlot can read it. Close resets it to None. Only the attendance tab fills slots and
 * sets a title.
 */
using UnityEngine;
using DataTable;
using Protocol;

public class EventUI : GeneralUI
{
    public enum eEvent
    {
        None = -1,
        Attendance = 0,
        OngoingEvent = 1,
        FinishedEvent = 2,
        Count = 3,
    }

    public UILabel lblTitle;
    public UILabel lblNoEvent;
    public EventUI_LoadSlot loadSlot;
    public static eEvent curEvent { get; private set; }
    /// <summary>
    /// One button per tab, indexed by the eEvent value, so the array needs at least Count entries.
    /// </summary>
    public ButtonUI[] btns = new ButtonUI[(int)eEvent.Count];

    public void Awake()
    {
        InitBtns();
    }

    void InitBtns()
    {
        // Walks Attendance through FinishedEvent; None (-1) and Count are not real tabs.
        for (eEvent ev = eEvent.Attendance; ev < eEvent.Count; ev++)
        {
            btns[(int)ev].SetImg(BTN_COLOR.BLUE);
            btns[(int)ev].SetLabel(GetBtnLabel(ev));
        }
    }

    string GetBtnLabel(eEvent e)
    {
        int id = 0;
        switch (e)
        {
            case eEvent.Attendance:
                id = 6465;
                break;
            case eEvent.OngoingEvent:
                id = 6164;
                break;
            case eEvent.FinishedEvent:
                id = 9548;
                break;
            default:
                break;
        }
        return Singleton<UIStringMng>.Instance.GetString(id);
    }
    public void Show(eEvent getEvent, bool firstCheck = false)
    {
        // The tab is reset to None before SetEvent so that reopening on the same tab still
        // reloads, because SetEvent returns early when the tab is unchanged.
        if (curEvent != eEvent.None)
            btns[(int)curEvent].SetImg(BTN_COLOR.BLUE);
        curEvent = eEvent.None;
        SetEvent(getEvent);

        if (curEvent == eEvent.Attendance)
        {
            // The popup for today's reward opens only on the attendance tab and only when the
            // caller asks for it.
            if (firstCheck)
                OpenTodayItemPop();
        }
    }
    void OpenTodayItemPop()
    {
        DnAttendanceCheckInfo checkInfo;
        DnAttendanceRewardInfo rewardInfo;

        // No popup opens when GetAttendanceTodayInfo returns false.
        if (!Task<EventTask>.Instance.GetAttendanceTodayInfo(out checkInfo, out rewardInfo)) return;

        Event_RewardPopUI rpUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.Event_RewardPopUI) as Event_RewardPopUI;
        rpUI.Set(rewardInfo, checkInfo);
    }

    void SetEvent(eEvent getEvent)
    {
        if (curEvent == getEvent) return;

        if (curEvent != eEvent.None)
        {
            btns[(int)curEvent].SetImg(BTN_COLOR.BLUE);
        }
        curEvent = getEvent;
        btns[(int)curEvent].SetImg(BTN_COLOR.GREEN);

        LoadEventSlots();
        Disp();
    }

    void LoadEventSlots()
    {
        loadSlot.Load();
    }

    void Disp()
    {
        if (curEvent == eEvent.Attendance)
        {
            if (Task<EventTask>.Instance.attInfo == null)
            {
                lblTitle.text = string.Empty;
            }
            else
            {
                // The title shows the month of the current date, derived from DnDate's seconds
                // value.
                System.DateTime startDate = DnDate.GetDateTime(DnDate.CurrentDiffSeconds());  
                lblTitle.text = Singleton<UIStringMng>.Instance.GetStringFormat(9531, startDate.Month);

                // The "no event" label appears only when no slots were created.
                lblNoEvent.enabled = loadSlot.dragList.Count > 0 ? false : true;
            }
        }
    }

    #region UI 바인드 함수
    public void OnClickBtn( ButtonUI btnObj )
    {
        ButtonUI obj = btnObj;
        if (obj == null) return;

        for (int i = 0; i < btns.Length; i++)
        {
            // A tab's index equals its button's position in btns.
            if (btns[i] == obj) { SetEvent((eEvent)i); }
        }
    }

    public void OnEventShopBtn()
    {
        Singleton<PmNetworkManager>.Instance.SendWebPacketEvent(DnProtocol.eSubCommand_Event.EVENT_SHOP_INFO);
    }

    protected override void Close()
    {
        // Clears the tab highlight and the static selection and destroys the slots before the base
        // close.
        if (curEvent != eEvent.None)
            btns[(int)curEvent].SetImg(BTN_COLOR.BLUE);
        curEvent = eEvent.None;
        loadSlot.Clear();
        base.Close();
    }
    #endregion
}
