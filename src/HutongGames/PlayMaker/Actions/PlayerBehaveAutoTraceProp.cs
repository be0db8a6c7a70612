/*
 * Walks the actor toward the prop position held by MAAiComponent. It gives up to MAIN on the Stay
 * state, death, a hit or a cleared prop, and to WALK when the actor stalls. OnEnter clears onHit
 * so only hits taken during the trace count, and starts a budget of 10 that limits how long auto
 * battle keeps renewing the prop.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategory("ProjectM")]
    public class PlayerBehaveAutoTraceProp : FsmStateAction
    {
		private const float TRACE_PROP_MAX_TIME = 10f;

		private string actionName;

		protected DnActor _actor = null;
		protected MAAiComponent _aiReceiver = null;

		protected Vector3 prevPos = Vector3.zero;
		protected float tracePosCheckTime = 1f;

		private float fTraceProbMaxTime;

        public PlayerBehaveAutoTraceProp()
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
			_aiReceiver.onHit = false;
			fTraceProbMaxTime = TRACE_PROP_MAX_TIME;
			Action();
        }

        public override void OnUpdate()
        {
			if ( _actor.State.IsState(DnActorState.ActorState.Stay) || _aiReceiver.prop == null ) {
				_aiReceiver.prop = null;
				this.Fsm.Event("MAIN");
				return;
			}

			tracePosCheckTime -= Time.deltaTime;
            if (0f < tracePosCheckTime)
            {
                return;
            }
            tracePosCheckTime++;

			// The budget drops by a single frame's deltaTime per one-second check, not by the
			// whole second. At 60 frames per second, 10 lasts about 600 checks.
			if(fTraceProbMaxTime > 0f)
				fTraceProbMaxTime -= Time.deltaTime;

			// In auto battle SetBrokenProp is called with 5 while budget remains. Once it is spent
			// the prop is cleared, and the test below turns that into MAIN.
			if (Task<AiBattleTask>.Instance.autoBattle) {
				if (fTraceProbMaxTime > 0f) {
					Task<AiBattleTask>.Instance.SetBrokenProp(ref _aiReceiver, 5f);
				}
				else {
					_aiReceiver.prop = null;
				}
			}

			if( _actor.State.IsDie() || _aiReceiver.onHit || _aiReceiver.prop == null ) {
				this.Fsm.Event("MAIN");
				return;
			}

			float distance = (prevPos - _actor.trans.position).sqrMagnitude;
            if (distance < 1f)
            {
				_aiReceiver.prop = null;
                this.Fsm.Event("WALK");
                return;
            }
            prevPos = _actor.trans.position;
		}

		private void Action()
        {
			if( _actor.State.IsDie() || _aiReceiver.prop == null ) {
				this.Fsm.Event("MAIN");
				return;
			}

			_actor.CmdLook(MathEx.Vec3toVec2(Vector3.Normalize(_aiReceiver.propPos - _actor.trans.position)).normalized, false);
			// Only prop is null-checked, but the walk goes to propPos, so the two must be set
			// together.
			_actor.CmdMove(_aiReceiver.propPos, this.actionName, 0, 2f);
        }
	}
}
