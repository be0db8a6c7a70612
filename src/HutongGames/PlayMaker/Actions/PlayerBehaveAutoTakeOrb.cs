/*
 * Walks the actor to the DnOrb held in the FSM object variable "dropOrb". OnUpdate returns to MAIN
 * when the actor is in the Stay state, dies, or the orb is null or inactive. About once per second
 * it fires WALK if the actor moved less than one unit since the last check.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategory("ProjectM")]
    public class PlayerBehaveAutoTakeOrb : FsmStateAction
    {
		private string actionName;

		protected DnActor _actor = null;
		protected MAAiComponent _aiReceiver = null;
		protected DnOrb orb = null;

		protected Vector3 prevPos = Vector3.zero;
		protected float tracePosCheckTime = 1f;

        public PlayerBehaveAutoTakeOrb()
        {
        }

        public override void Reset()
        {
            this.actionName = "Walk";
        }
        public override void OnEnter()
        {
			if (null == _actor) {
				_actor = Owner.transform.parent.GetComponent<DnActor>();
				_aiReceiver = _actor.GetComponent<MAAiComponent>();
			}

			prevPos = _actor.trans.position;
			orb = Fsm.GetFsmObject("dropOrb").Value as DnOrb;

			Action();
        }

        public override void OnUpdate()
        {
			// This check comes before the death and orb tests. Either way the orb reference is
			// cleared, so the next state never sees a stale orb.
			if ( _actor.State.IsState(DnActorState.ActorState.Stay) ) {
				orb = null;
				this.Fsm.Event("MAIN");
				return;
			}
			if( _actor.State.IsDie() || null == orb || !orb.gameObject.active ) {
				orb = null;
				this.Fsm.Event("MAIN");
				return;
			}

			tracePosCheckTime -= Time.deltaTime;
            if (0f < tracePosCheckTime)
            {
                return;
            }
            // Adding 1 rather than resetting keeps the one-second cadence when the countdown
            // overshoots below zero.
            tracePosCheckTime++;

			float distance = (prevPos - _actor.trans.position).sqrMagnitude;
            if (distance < 1f)
            {
				orb = null;
                this.Fsm.Event("WALK");
                return;
            }
            prevPos = _actor.trans.position;
		}

		private void Action()
        {
			if( _actor.State.IsDie() || null == orb || !orb.gameObject.active ) {
				orb = null;
				this.Fsm.Event("MAIN");
				return;
			}

			_actor.CmdLook(MathEx.Vec3toVec2(Vector3.Normalize(orb.trans.position - _actor.trans.position)).normalized, false);
			// The orb's position is read once here; a moving orb is not followed.
			_actor.CmdMove(orb.trans.position, this.actionName, 0, 2f);
        }
	}
}
