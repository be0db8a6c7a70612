/*
 * Builds the slot list for the event window from the prefab loaded in Awake. Load clears the old
 * slots and, on the attendance tab only, creates one slot per reward entry, pairing each with the
 * check entry at the same index. dragList holds the created objects until Clear destroys them.
 */
using UnityEngine;
using System.Collections.Generic;
using DataTable;

public class EventUI_LoadSlot : LoadSlot
{
    public List<GameObject> dragList { get; private set; }

    void Awake()
    {
        dragList = new List<GameObject>();
        slotPref = Singleton<EtResMng>.Instance.Load<GameObject>("UI/NewUI/Common/EventObject_Add", false);
        BaseSetting();
    }

    public void Load()
    {
        Clear();
        switch (EventUI.curEvent)
        {
            case EventUI.eEvent.Attendance:
                LoadAttendance();
                break;
            default:
                break;

        }
    }

    void LoadAttendance()
    {
        if (Task<EventTask>.Instance.attInfo == null) return;

        DnAttendanceRewardInfo[] rewards = Task<EventTask>.Instance.attInfo.m_kAttendanceRewardInfo;
        DnAttendanceCheckInfo[] checks = Task<EventTask>.Instance.attInfo.m_kAttendanceCheckInfo;

        DnAttendanceCheckInfo checkInfo = null;

        GameObject obj = null;

        for (int i = 0; i < rewards.Length; i++)
        {
            checkInfo = null;

            obj = AddSlot();
            EventObject_Add eventObj = obj.GetComponent<EventObject_Add>();
            // There may be fewer check entries than rewards, and later rewards then get null. With
            // 30 rewards and 12 checks, slots 12 to 29 are drawn unchecked and at full alpha.
            if (checks.Length > i) checkInfo = checks[i];
            eventObj.Set(rewards[i], checkInfo);
            dragList.Add(obj);
        }

        ResetPosition(true);
    }

    public void Clear()
    {
        for (int i = 0; i < dragList.Count; i++)
        {
            // Objects are destroyed at once rather than at frame end, so a reload in the same
            // frame starts from an empty list.
            Object.DestroyImmediate(dragList[i]);
        }
        dragList.Clear();
    }
}
