/*
 * A raid-stage list node. SetNestInfo ignores a null row; otherwise it lets the base node fill in
 * the row and then shows strBossName. On click, a stage that cannot be entered shows message 8812.
 * Otherwise the stage-info UI is opened and given this stage's table ID.
 */
using UnityEngine;

public class UIRaidNodeRE : UIDungeonListNodeRE
{
    public override void SetNestInfo(THdungeonset tableInfo)
    {
        if(tableInfo == null)
        {
            return;
        }
        base.SetNestInfo(tableInfo);

        BossName.text = strBossName;
    }

    void OnRaidClick()
    {
        if (Task<DungeonTask>.Instance.CanEnterStage(DeungeonInfo.TableID) == false)
        {
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8812));
            return;
        }
        if (EnterDungeonStageInfoUIRE.Instance)
        {
            MonoSingleton<UIManager>.instance.OpenUI(UIList.EnterDungeonStageInfoUIRE);
            EnterDungeonStageInfoUIRE.Instance.Init(DeungeonInfo.TableID);
        }
    }
}
