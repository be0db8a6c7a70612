/*
 * Resets the player task's current actor base when that task exists, then finishes immediately.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class ResetActorBase : FsmStateAction
    {
        public override void OnEnter()
        {
            if (Task<PlayerTask>.Instance != null)
            {
                Task<PlayerTask>.Instance.ResetCurrentActorBase();
            }
            Finish();
        }
    }
}
