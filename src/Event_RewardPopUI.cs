/*
 * Popup describing one attendance day's reward. A positive VIP reward type selects the two-item
 * layout; otherwise the one-item layout is used, and only the matching parent object is active.
 * The one-item layout fills itemInfoArr[0]. The two-item layout fills slot 1 with the general
 * reward and slot 2 with the VIP reward, and each is told whether it was received.
 */
using UnityEngine;
using DataTable;

public class Event_RewardPopUI : GeneralUI
{
    public enum eType
    {
        OneItem = 0,
        TwoItem = 1,
        Count = 2,
    }

    eType type;

    /// <summary>
    /// One parent object per layout, indexed by eType.
    /// </summary>
    public GameObject[] itemParent = new GameObject[(int)eType.Count];
    /// <summary>
    /// Slot 0 belongs to the one-item layout, and slots 1 and 2 belong to the two-item layout.
    /// </summary>
    public Event_RewardPopUI_ItemInfo[] itemInfoArr = new Event_RewardPopUI_ItemInfo[3];

    public void Set(DnAttendanceRewardInfo rewardInfo, DnAttendanceCheckInfo checkInfo)
    {
        // VIP 타입이 있다면?, 두 개를 보여준다.
        if (rewardInfo.m_nVipRewardType > 0)
            type = eType.TwoItem;
        else
            type = eType.OneItem;

        for (int i = 0; i < itemParent.Length; i++)
        {
            // 일반, 프리미엄 보상 타입에 따른 결과를 보여준다. 
            itemParent[i].SetActive(i == (int)type);
        }
        
        if (type == eType.OneItem)
        {
            // 일반 보상.
            bool isGotten = false;
            if (checkInfo != null)
                isGotten = true;

            itemInfoArr[0].Set((eAttendanceReward)rewardInfo.m_nRewardType, (int)rewardInfo.m_nRewardItem, rewardInfo.nRewardValue, isGotten);
        }
        else
        {
            // 일반, 프리미엄 보상.
            bool isGotten = false;
            bool isThisVip = false;

            if (checkInfo != null)
            {
                isGotten = true;
                // The VIP part counts as received only when the recorded grade reached the
                // requirement. For example, a requirement of 4 with grade 3 gives false.
                if (rewardInfo.m_nRewardVip <= checkInfo.m_nVipGrade)
                    isThisVip = true;
            }

            // 일반 보상.
            itemInfoArr[1].Set((eAttendanceReward)rewardInfo.m_nRewardType, (int)rewardInfo.m_nRewardItem, rewardInfo.nRewardValue, isGotten);
            // VIP 보상.
            itemInfoArr[2].Set((eAttendanceReward)rewardInfo.m_nVipRewardType, (int)rewardInfo.m_nVipRewardItem, rewardInfo.m_nVipRewarValue, isThisVip);
        }
    }
}
