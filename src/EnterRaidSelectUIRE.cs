/*
 * Shows the raid stages (dungeonset rows whose _DungeonType is 2) as nodes in a scrolling list
 * panel inside a shared Sub_Frame. The Instance getter loads the UI through UIManager the first
 * time it is needed, and Awake records the instance, finds the list panel and attaches the
 * Sub_Frame with OnBack as its back handler. Open and StackOpen both go through Open(int), which
 * activates the object, builds or refreshes the nodes, lays out the grid and scrolls to a node. A
 * node is created once per table ID and kept across later opens, so reopening refreshes the nodes
 * instead of adding duplicates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnterRaidSelectUIRE : GeneralUI
{
    static EnterRaidSelectUIRE m_Instance = null;

    public static string _MY_NAME = "EnterRaidSelectUIRE";

    public static bool _IS_INSTANCED { get { return m_Instance != null; } }

    public static EnterRaidSelectUIRE Instance
    {
        get
        {
            // Loading is tried only while no instance exists; if UIManager is absent or Load
            // fails, the getter returns null, so callers must check the result.
            if (m_Instance == null && MonoSingleton<UIManager>.instance != null && MonoSingleton<UIManager>.instance.Load(_MY_NAME) == true)
                m_Instance = MonoSingleton<UIManager>.instance.GetUIComponent<EnterRaidSelectUIRE>(UIList.EnterRaidSelectUIRE);

            return m_Instance;
        }
    }

    UIListPanel ListPanel;
    Sub_Frame sub_Frame;
    /// <summary>
    /// Table IDs that already have a node; each ID is added together with its node in AddRaidStage,
    /// so the two lists keep the same length and order.
    /// </summary>
    List<int> AddRaidStageIndex = new List<int>();
    List<UIDungeonListNodeRE> AddRaidStage = new List<UIDungeonListNodeRE>();
    protected override void Awake()
    {
        m_Instance = this;
        ListPanel = SundriesFunc.GetComponentInChildren<UIListPanel>(base.gameObject);

        GameObject obj = SundriesFunc.FindChildObject(base.gameObject, "Panel");
        sub_Frame = MonoSingleton<UIManager>.instance.AddChildCommonUI(CommonUIList.Sub_Frame, obj.transform).GetComponent<Sub_Frame>();
        // The frame's back button runs OnBack, which closes this UI.
        sub_Frame.Init(OnBack, Sub_Frame.BGOption.DUNGEON, true);

        base.Awake();
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    public override void Open()
    {
        base.Open();
        // Index 0 scrolls the list to the first node.
        Open(0);
    }

    public void Open(int MoveIndex)
    {
        NGUITools.SetActive(base.gameObject, true);

        CheckPlayableRaidStage();

        // The grid is laid out after nodes may have been added, so MoveNode works on positions
        // that include the new nodes.
        ListPanel.Grid.Reposition();
        ListPanel.MoveNode(MoveIndex);

        SetHUDGoldCash();
    }

    void CheckPlayableRaidStage()
    {
        List<ITableHeader> stageCount = Singleton<DnTableMng>.Instance.Value2ItemList<int>("dungeonset", "_DungeonType", 2, false, false);

        // Each row is cast to THdungeonset, so a row of any other type would throw
        // InvalidCastException here.
        foreach (THdungeonset stafgeIndex in stageCount)
        {
            // For a known ID, every node is scanned and the one with the matching
            // dungeonSetTableID is refreshed in place.
            if (AddRaidStageIndex.Contains(stafgeIndex.TableID) == true)
            {
                for (int i = 0; i < AddRaidStage.Count; ++i)
                {
                    if (AddRaidStage[i].dungeonSetTableID == stafgeIndex.TableID)
                        AddRaidStage[i].RefreshDisplay();
                }
            }
            else
            {
                UIDragPanelContents content = ListPanel.AddItem();
                if (content == null)
                {
                    Debug.LogError("Can't AddItem");
                    // On failure the ID is not recorded, so the next open tries to add this stage
                    // again.
                    continue;
                }
                UIDungeonListNodeRE node = SundriesFunc.GetComponent<UIDungeonListNodeRE>(content.gameObject);
                if (node == null)
                {
                    Debug.LogError("Can't Find UIDungeonNode");
                    continue;
                }

                node.SetNestInfo(stafgeIndex);
                node.name = "UIDungeonListNodeRE";
                AddRaidStageIndex.Add(stafgeIndex.TableID);
                AddRaidStage.Add(node);
            }
        }
    }


    void OnHelp()
    {
        Task<OperatorTask>.Instance.OnUIHelp("Raid_Stage");
    }

    protected override void EndAni(AniEvent ani)
    {
        if (ani == AniEvent.CLOSE) { SetHUDGoldCash(); }

        base.EndAni(ani);
    }

    protected override IEnumerator co_Ani(AniEvent ani)
    {
        GameObject objMain = SundriesFunc.FindChildObject(base.gameObject, "Main");
        // cashedTrans points at the "Main" child only while co_ScaleAni runs and is set back to
        // the root afterwards; without a "Main" child it is left unchanged.
        if (objMain != null) { cashedTrans = objMain.transform; }
        yield return StartCoroutine(co_ScaleAni(ani));
        if (objMain != null) { cashedTrans = base.gameObject.transform; }

        // EndAni runs only after the scale animation ends, so the CLOSE case positions the HUD
        // when the UI has finished closing.
        EndAni(ani);
    }

    public override void StackOpen()
    {
        base.StackOpen();
        Open(0);
        SetHUDGoldCash();
    }

    void SetHUDGoldCash()
    {
        sub_Frame.SetPosition();
    }

    void OnBack()
    {
        OnClose();
    }

    // use Push/Pop
    protected override void Close()
    {
        base.Close();
        // The frame is reset with SetOrigin after the base close has run.
        sub_Frame.SetOrigin();
    }
};
