/*
 * Builds a scrollable list of skills that can be levelled up and levels up whichever skill an item
 * reports as selected. Awake caches the panel, grid, point label and item prefab, then publishes
 * the component as the static Instance. Open hides the character window, shows this one and
 * rebuilds the list. Close does the reverse and reopens the character window on its skill tab for
 * the local actor. While enabled, the component listens for a selection message and a refresh
 * message, so any sender of the refresh message rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using EternityEngine;

public class SkillLevelUpUI : MonoBehaviour
{
    public static SkillLevelUpUI Instance = null;

    private UIDraggablePanel mPanel;
    private UIGrid mGrid;

    private UILabel mSkillPoint;

    private GameObject mItemObj;

    private void Awake()
    {
        mPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject, "Panel");
        // The grid is looked up under the panel, so the "Panel" child must resolve before this
        // line runs.
        mGrid = SundriesFunc.GetComponentInChildren<UIGrid>(mPanel.gameObject, "UIGrid");

        mSkillPoint = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SkillPoint_no");

        mItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/SkillLevelUpItem");

        // Instance is only set once Awake has run, so callers such as SkillPointItem must not call
        // Open before then.
        Instance = this;

    }

    private void Update()
    {
        if (mSkillPoint)
        {
        }
    }

    public void Open()
    {
        // Returning early keeps a second Open from closing the character window again and
        // rebuilding the list.
        if (DnGUITools.IsActive(gameObject) == true)
            return;

        CharacterUI.Instance.Close();

        NGUITools.SetActive(gameObject, true);

        RefreshSkillUpList();
    }

    public void Close()
    {
        if (DnGUITools.IsActive(gameObject) == false)
            return;

        NGUITools.SetActive(gameObject, false);

        CharacterUI.Instance.Open(CharacterUI.Type._Skill, DnActor.s_LocalActor, true, false, true);
    }

    private void OnClose()
    {
        Close();
    }

    private void RefreshSkillUpList()
    {
        // Old items are cleared first; without this, each rebuild would append to the previous
        // list.
        DnGUITools.ClearChildren(mGrid.gameObject);

        if (DnMainFrame.sceneType == DnMainFrame.SceneType.tutorial)
        {
            UpdateSkillUpList(mGrid, Singleton<DnSkillMasterMng>.Instance.GetSkillUpList_Tutorial());
        }
        else
        {
            UpdateSkillUpList(mGrid, Singleton<DnSkillMasterMng>.Instance.GetSkillUpList(3));
        }

        // Reposition lays out the newly added children, and ResetPosition scrolls the panel back
        // to its start.
        mGrid.Reposition();
        mPanel.ResetPosition();
    }

    private void UpdateSkillUpList(UIGrid grid, List<DnSkillMasterMng.SkillUpInfo> skillUpList)
    {
        foreach (DnSkillMasterMng.SkillUpInfo skill_up_info in skillUpList)
        {
            GameObject item_obj = DnGUITools.AddChildItem(grid.gameObject, mItemObj);
            // The comparison with false uses Unity's object-to-bool conversion, so a null or
            // destroyed item is skipped.
            if (item_obj == false)
                continue;

            SkillLevelUpItem skill_levelup_item = SundriesFunc.GetComponent<SkillLevelUpItem>(item_obj);
            if (skill_levelup_item == false)
                continue;

            skill_levelup_item.SetItem(skill_up_info);
        }
    }

    private void OnEnable()
    {
        EtMessenger<DnSkillMasterMng.SkillUpInfo>.AddListener("SelectLevelUpSkill", OnSelectLevelUpSkill);
        // Listeners are added here and removed in OnDisable, so a hidden window ignores both
        // messages.
        EtMessenger.AddListener("Refresh LevelUp List", RefreshSkillUpList);
    }
    private void OnDisable()
    {
        EtMessenger<DnSkillMasterMng.SkillUpInfo>.RemoveListener("SelectLevelUpSkill", OnSelectLevelUpSkill);
        EtMessenger.RemoveListener("Refresh LevelUp List", RefreshSkillUpList);
    }

    private void OnSelectLevelUpSkill(DnSkillMasterMng.SkillUpInfo skillUpInfo)
    {
        if (skillUpInfo == null)
            return;

        Singleton<DnSkillMasterMng>.Instance.LevelUpSkill(skillUpInfo);
    }    
}
