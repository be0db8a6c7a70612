/*
 * On entry, cancels the local player's current mixed action and returns it to the Stand animation.
 */
using Behave.Runtime;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    /// <summary>
    /// 행동 캔슬
    /// </summary>
    public class ResetAction : FsmStateAction
    {
        public override void OnEnter()
        {
            DnActor.s_LocalActor.CmdResetMixedAction(true);
            DnActor.s_LocalActor.CmdStop( "Stand", 0, 2, 0, true );
        }
    }
}
