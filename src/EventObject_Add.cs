/*
 * One slot of the attendance reward list, showing either a day's general reward or its VIP reward
 * and letting the player flip between them. Set stores the reward and check records, marks the
 * current day's slot and picks the starting side. ChangeType records the side, and SetDisp redraws
 * the icon, amount, VIP tag and check mark from the stored records. A non-null check record
 * enables the check mark and dims the icon and amount to half alpha. Clicking the slot opens the
 * reward popup with the same two records.
 */
using UnityEngine;
using DataTable;

public class EventObject_Add : MonoBehaviour 
{
    public enum RewardType
    {
        General = 0,
        Vip = 1,
    }

    public UISprite sprCurBG;
    public GameObject vipTag;
    public UILabel lblVipLv;
    public UILabel lblRewardCnt;
    public UISprite sprCheck;
    public UISprite sprReward;
    public GameObject btnChange;

    /// <summary>
    /// True when the row has a non-zero VIP reward type. It controls whether the swap button is
    /// shown and whether OnChangeBtn does anything.
    /// </summary>
    bool haveVipReward;
    RewardType curType;

    DnAttendanceRewardInfo rewardInfo;
    DnAttendanceCheckInfo checkInfo;
    
    public void Set(DnAttendanceRewardInfo rewardInfo, DnAttendanceCheckInfo checkInfo)
    {
        this.rewardInfo = rewardInfo;
        this.checkInfo = checkInfo;

        haveVipReward = (rewardInfo.m_nVipRewardType == 0) ? false : true;

        if (checkInfo != null)
            sprCurBG.enabled = Task<EventTask>.Instance.isCurCheckInfo(checkInfo);
        else
            sprCurBG.enabled = false;

        if (checkInfo != null)
        {
            // A checked day opens on the VIP side only if its recorded VIP grade reached the
            // requirement. For example, with a requirement of 3, grade 5 shows VIP and grade 2
            // shows general. An unchecked day with a VIP reward always opens on the VIP side.
            if (haveVipReward && rewardInfo.m_nRewardVip <= checkInfo.m_nVipGrade)
                ChangeType(RewardType.Vip);
            else
                ChangeType(RewardType.General);
        }
        else
        {
            ChangeType(haveVipReward ? RewardType.Vip : RewardType.General);
        }
    }

    public void ChangeType(RewardType Type)
    {
        curType = Type;
        SetDisp();
    }

    void SetDisp()
    {
        btnChange.SetActive(haveVipReward);

        if (curType == RewardType.General)
        {
            SetRewardSprite((eAttendanceReward)rewardInfo.m_nRewardType, rewardInfo.m_nRewardItem, rewardInfo.nRewardValue);
            sprCheck.enabled = (checkInfo == null) ? false : true;
            vipTag.SetActive(false);
            lblRewardCnt.text = string.Format("+{0}", rewardInfo.nRewardValue);
        }
        else
        {
            SetRewardSprite((eAttendanceReward)rewardInfo.m_nVipRewardType, rewardInfo.m_nVipRewardItem, rewardInfo.m_nVipRewarValue);
            // On the VIP side the mark needs both a check record and a grade at or above the
            // requirement. A checked day whose grade was below the requirement therefore shows no
            // mark on this side but does show one on the general side.
            sprCheck.enabled = (checkInfo == null) ? false : (rewardInfo.m_nRewardVip <= checkInfo.m_nVipGrade) ? true : false;
            vipTag.SetActive(true);
            lblVipLv.text = rewardInfo.m_nRewardVip.ToString();
            lblRewardCnt.text = string.Format("+{0}", rewardInfo.m_nVipRewarValue);
        }

        // Dimming depends only on whether a check record exists, not on which side is shown.
        if (checkInfo != null)
        {
            SetAlpha(lblRewardCnt, 0.5f);
            SetAlpha(sprReward, 0.5f);
        }
        else
        {
            SetAlpha(lblRewardCnt, 1f);
            SetAlpha(sprReward, 1f);
        }
    }
    void SetAlpha(UIWidget ui, float alphaVal)
    {
        Color c = ui.color;
        c.a = alphaVal;
        ui.color = c;
    }

    /// <summary>
    /// Picks the icon and atlas by reward kind. ITEM looks up the item row by ID and uses its icon
    /// and atlas. The other kinds use fixed icon names from one shared atlas. NONE leaves the
    /// sprite as it was.
    /// </summary>
    void SetRewardSprite(eAttendanceReward type, long itemId, long value)
    {
        switch (type)
        {
            case eAttendanceReward.NONE:
                {
                    break;
                }
            case eAttendanceReward.ITEM:
                {
                    THitem item = Singleton<DnTableMng>.Instance.GetItem<THitem>((int)itemId, false);
                    sprReward.spriteName = item._IconName;
                    sprReward.atlas = DnGUITools.GetUIAtlas(item._AtlasName);
                    // Item icons sit at z -25, while the fixed currency icons below sit at z -30.
                    sprReward.transform.localPosition = new Vector3(0f, 0f, -25f); // z값 수정.
                    break;
                }
            case eAttendanceReward.GOLD:
                {
                    sprReward.spriteName = "Gold_Icon";
                    sprReward.atlas = DnGUITools.GetUIAtlas("RE_ItemIcon_02");
                    sprReward.transform.localPosition = new Vector3(0f, 0f, -30f); // z값 수정.
                    break;
                }
            case eAttendanceReward.CASH:
                {
                    sprReward.spriteName = "DragonStone_Icon";
                    sprReward.atlas = DnGUITools.GetUIAtlas("RE_ItemIcon_02");
                    sprReward.transform.localPosition = new Vector3(0f, 0f, -30f); // z값 수정.
                    break;
                }
            case eAttendanceReward.KEY:
                {
                    sprReward.spriteName = "Key_Icon";
                    sprReward.atlas = DnGUITools.GetUIAtlas("RE_ItemIcon_02");
                    sprReward.transform.localPosition = new Vector3(0f, 0f, -30f); // z값 수정.
                    break;
                }
            case eAttendanceReward.HEART:
                {
                    sprReward.spriteName = "Star_Icon";
                    sprReward.atlas = DnGUITools.GetUIAtlas("RE_ItemIcon_02");
                    sprReward.transform.localPosition = new Vector3(0f, 0f, -30f); // z값 수정.
                    break;
                }
            case eAttendanceReward.TICKET:
                {
                    sprReward.spriteName = "PVP_Ticket";
                    sprReward.atlas = DnGUITools.GetUIAtlas("RE_ItemIcon_02");
                    sprReward.transform.localPosition = new Vector3(0f, 0f, -30f); // z값 수정.
                    break;
                }
        }
    }

    #region UI 바인드 함수
    void OnChangeBtn()
    {
        // Without a VIP reward the swap does nothing, which matches the swap button being hidden.
        if (!haveVipReward) return;
        ChangeType(curType == RewardType.Vip ? RewardType.General : RewardType.Vip);
    }

    void OnClick()
    {
        // The popup receives the same two records, so it shows the same reward and check state as
        // this slot.
        Event_RewardPopUI rpUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.Event_RewardPopUI) as Event_RewardPopUI;
        rpUI.Set(rewardInfo, checkInfo);
    }
    #endregion
}
