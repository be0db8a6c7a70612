/*
 * Asks the dungeon task for the dungeon result when that task exists; this action never calls
 * Finish.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    /// <summary>
    /// 클리어 정보 요청 명령
    /// </summary>
    public class ReqDungeonClear : FsmStateAction
    {
        public override void OnEnter()
        {
            if (Task<DungeonTask>.Instance != null)
            {
                Task<DungeonTask>.Instance.RequestDungeonResult(false, eDUNGEON_RESULT.NONE);
            }
        }
    }
}
