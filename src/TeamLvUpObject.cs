/*
 * Shows one team-level-up reward row. Init turns on only the UI group that matches the chosen
 * reward type, hides the other eight, and fills the shown group's labels from the new team level.
 * Awake pairs each group with its filler method in a list whose positions follow the enum, so Init
 * can index that list by the enum's integer value. Most fillers ask DnTeamLevelSystem for a stat
 * at the previous level and at the new level, then write both into before/after labels through a
 * UIStringMng format string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TeamLvUpObject : MonoBehaviour
{
    /// <summary>
    /// Each member's integer value is its index in GroupList. Adding, removing or reordering
    /// members must be matched in Awake, and MaxFriendCnt must stay last because Init uses it as
    /// its loop bound.
    /// </summary>
    public enum eTeamLevelUpType
    {
        LevelUp = 0,
        RewardKey,
        MaxKey,
        MaxTicket,
        OpenPVP,
        OpenAlter,
        MaxPartyCnt,
        MaxCharCnt,
        MaxFriendCnt,
    }

    private const int STR_TEAM_LEVEL_FORMAT = 5439;
    private const int STR_REWARD_KEY_FORMAT = 4772;

    public GameObject Group_LvUP;
    public UILabel Group_LvUP_BeforeLv;
    public UILabel Group_LvUP_AfterLv;

    public GameObject Group_Key;
    public UILabel Group_Key_Title;

    public GameObject Group_MaxKy;
    public UILabel Group_MaxKy_BeforeKey;
    public UILabel Group_MaxKy_AfterKey;

    public GameObject Group_MaxTicket;
    public UILabel Group_MaxTicket_BeforeTicket;
    public UILabel Group_MaxTicket_AfterTicket;

    public GameObject Group_PVP;
    public GameObject Group_DragonAltar;

    public GameObject Group_PartySlot;
    public UILabel Group_PartySlot_BeforeSlot;
    public UILabel Group_PartySlot_AfterSlot;

    public GameObject Group_CharCnt;
    public UILabel Group_CharCnt_BeforeCnt;
    public UILabel Group_CharCnt_AfterCnt;

    public GameObject Group_FriendCnt;
    public UILabel Group_FriendCnt_BeforeCnt;
    public UILabel Group_FriendCnt_AfterCnt;

    private List<KeyValuePair<GameObject, EventHandler>> GroupList = new List<KeyValuePair<GameObject, EventHandler>>();
    /// <summary>
    /// This nested delegate hides System.EventHandler inside the class, so every GroupList entry
    /// holds a handler that takes one int team level.
    /// </summary>
    private delegate void EventHandler(int teamLevel);


    void Awake()
    {
        // Entries are added in enum order, from index 0 (LevelUp) to index 8 (MaxFriendCnt). Init
        // depends on this alignment and on all nine entries being present.
        GroupList.Clear();

        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_LvUP, OnLevelUp));
        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_Key, OnRewardKey));
        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_MaxKy, OnMaxKey));
        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_MaxTicket, OnMaxTicket));
        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_PVP, OnOpenPVP));
        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_DragonAltar, OnOpenAlter));
        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_PartySlot, OnPartySlot));
        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_CharCnt, OnCharCount));
        GroupList.Add(new KeyValuePair<GameObject, EventHandler>(Group_FriendCnt, OnFriendCount));
    }

    /// <summary>
    /// Relies on Awake having filled GroupList; with fewer than nine entries the loop throws
    /// ArgumentOutOfRangeException. A type outside 0..8 matches no index, so every group is hidden
    /// and no handler runs. The short level widens to int for the handler.
    /// </summary>
    public void Init(eTeamLevelUpType type, short level)
    {
        for (int i = 0; i <= (int)eTeamLevelUpType.MaxFriendCnt; ++i)
        {
            if (i == (int)type)
            {
                GroupList[i].Key.SetActive(true);
                // Fills the labels of the one group that stays visible.
                GroupList[i].Value(level);
            }
            else
                GroupList[i].Key.SetActive(false);
        }
    }

    void OnLevelUp(int teamLevel)
    {
        // The "before" label shows the level minus one, so level 10 displays 9 then 10.
        Group_LvUP_BeforeLv.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, teamLevel - 1);
        Group_LvUP_AfterLv.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, teamLevel);
        Debug.Log("팀 레벨업 : " + teamLevel);
    }

    void OnRewardKey(int teamLevel)
    {
        int count = DnTeamLevelSystem.GetRewardKey(teamLevel);
        Group_Key_Title.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_REWARD_KEY_FORMAT, count);
        Debug.Log("열쇠 지급 : " + count);
    }

    void OnMaxKey(int teamLevel)
    {
        // The cap before the level-up is looked up at teamLevel - 1 and the new cap at teamLevel.
        // Each level is cast back to short for the lookup. For example, level 5 compares the key
        // cap at level 4 with the cap at level 5.
        int before = DnTeamLevelSystem.GetlowboundValue((short)(teamLevel - 1), DnTeamLevelSystem.E_TYPE.E_KEY_MAX_CNT);
        int after = DnTeamLevelSystem.GetlowboundValue((short)teamLevel, DnTeamLevelSystem.E_TYPE.E_KEY_MAX_CNT);

        Group_MaxKy_BeforeKey.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, before);
        Group_MaxKy_AfterKey.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, after);
    }

    void OnMaxTicket(int teamLevel)
    {
        // Same before/after lookup as OnMaxKey, but for the ticket cap type.
        int before = DnTeamLevelSystem.GetlowboundValue((short)(teamLevel - 1), DnTeamLevelSystem.E_TYPE.E_TICKET_MAX_CNT);
        int after = DnTeamLevelSystem.GetlowboundValue((short)teamLevel, DnTeamLevelSystem.E_TYPE.E_TICKET_MAX_CNT);

        Group_MaxTicket_BeforeTicket.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, before);
        Group_MaxTicket_AfterTicket.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, after);
    }

    void OnOpenPVP(int teamLevel)
    {
        // PVP and altar rows have no labels to fill, so the visibility set in Init is all they
        // show; the handler only logs the level.
        Debug.Log("Open PVP in level " + teamLevel);
    }

    void OnOpenAlter(int teamLevel)
    {
        Debug.Log("Open altar dungeon in level " + teamLevel);
    }

    void OnPartySlot(int teamLevel)
    {
        // Party slot count before and after, read at teamLevel - 1 and teamLevel.
        int before = DnTeamLevelSystem.GetlowboundValue((short)(teamLevel - 1), DnTeamLevelSystem.E_TYPE.E_PARTY_CNT);
        int after = DnTeamLevelSystem.GetlowboundValue((short)teamLevel, DnTeamLevelSystem.E_TYPE.E_PARTY_CNT);

        Group_PartySlot_BeforeSlot.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, before);
        Group_PartySlot_AfterSlot.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, after);
    }

    void OnCharCount(int teamLevel)
    {
        // Character slot count before and after, using the same pattern with E_CHAR_SLOT_CNT.
        int before = DnTeamLevelSystem.GetlowboundValue((short)(teamLevel - 1), DnTeamLevelSystem.E_TYPE.E_CHAR_SLOT_CNT);
        int after = DnTeamLevelSystem.GetlowboundValue((short)teamLevel, DnTeamLevelSystem.E_TYPE.E_CHAR_SLOT_CNT);

        Group_CharCnt_BeforeCnt.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, before);
        Group_CharCnt_AfterCnt.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, after);
    }

    void OnFriendCount(int teamLevel)
    {
        // Friend cap before and after, read at the previous level and the new level.
        int before = DnTeamLevelSystem.GetlowboundValue((short)(teamLevel - 1), DnTeamLevelSystem.E_TYPE.E_FRIEND_MAX_CNT);
        int after = DnTeamLevelSystem.GetlowboundValue((short)teamLevel, DnTeamLevelSystem.E_TYPE.E_FRIEND_MAX_CNT);

        Group_FriendCnt_BeforeCnt.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, before);
        Group_FriendCnt_AfterCnt.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, after);
    }
}
