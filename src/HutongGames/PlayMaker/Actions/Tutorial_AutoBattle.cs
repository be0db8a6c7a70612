/*
 * Enables or disables the dungeon battle HUD's auto-battle button according to enableControl, then
 * finishes immediately.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    /// <summary>
    /// 튜토리얼 자동전투 버튼 활성화/비활성화
    /// </summary>
    public class Tutorial_AutoBattle : FsmStateAction
    {
        public bool enableControl = false;

        public override void OnEnter()
        {
            HUD_DungeonBattleMenuUI.Instance.EnableAutoBattleButton(enableControl);
            Finish();
        }
    }
}
