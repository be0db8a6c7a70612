/*
 * Plays a randomly numbered idle action for a set time, then returns to MAIN. It also leaves early
 * when the actor is hit or has a prop, or when a non-local actor is too far from the local actor.
 * Settings come once from the actor's own THplayerai row, or row 1 from DnTableMng for non-player
 * actors. The party distance is read from the FSM float "tracePartyStartDist", which the main
 * action writes.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategory("ProjectM")]
    public class PlayerBehaveIdle : FsmStateAction
    {
        private string actionName;

		private int actionCount;
		private float actionTime;
        private float blendFrame;

		protected DnActor _actor = null;

		protected float _idleTime;
		protected string _actionName;

		protected float tracePartyStartDistance = 0f;
		protected MAAiComponent _aiReceiver = null;

		public PlayerBehaveIdle()
        {
        }

        public override void Reset()
        {
            this.actionName = "Idle";
        }
        public override void OnEnter()
        {
			// Loading runs only on the first entry because _actor is then cached. If the table is
			// missing, the early return also skips the onHit reset and Action, and later entries
			// never retry the load.
			if (null == _actor) {
				_actor = Owner.transform.parent.GetComponent<DnActor>();
				_aiReceiver = _actor.GetComponent<MAAiComponent>();
				THplayerai _playerTable;

				DnPlayerActor td_actor = _actor as DnPlayerActor;

				if (null != td_actor) {
					_playerTable = td_actor.AITableData;
					if (_playerTable == null) {
						return;
					}
					blendFrame = _playerTable._BlendFrame;
					actionName = _playerTable._Idle_ActionName;
					actionCount = _playerTable._Idle_ActionCount;
					actionTime = _playerTable._Idle_DurationTime;
				} else {
					_playerTable = Singleton<DnTableMng>.Instance.GetItem<THplayerai>(1, false);
					if (null == _playerTable) {
						return;
					}
					blendFrame = _playerTable._BlendFrame;
					actionName = _playerTable._Idle_ActionName;
					actionCount = _playerTable._Idle_ActionCount;
					actionTime = _playerTable._Idle_DurationTime;
				}

				tracePartyStartDistance = Fsm.GetFsmFloat("tracePartyStartDist").Value;
			}

			_aiReceiver.onHit = false;
            Action();
        }

        public override void OnUpdate()
        {
            if (_aiReceiver.onHit || _aiReceiver.prop) {
				this.Fsm.Event("MAIN");
				return;
			}

			if( null != DnActor.s_LocalActor && DnActor.s_LocalActor != _actor ) {
				float distance = (DnActor.s_LocalActor.trans.position - _actor.trans.position).sqrMagnitude;
				// Squared distances avoid a square root. With a start distance of 0, any
				// separation at all leaves idle.
				if(distance > (tracePartyStartDistance * tracePartyStartDistance)) {
					this.Fsm.Event("MAIN");
					return;
				}
			}

			// Also leaves idle when more than 10 units away. Like the check above, it is skipped
			// when there is no local actor.
			if( null != DnActor.s_LocalActor && _actor != DnActor.s_LocalActor ) {
				float distance = (DnActor.s_LocalActor.trans.position - _actor.trans.position).sqrMagnitude;
				if(distance > (10.0f * 10.0f)) {
					this.Fsm.Event("MAIN");
					return;
				}
			}

			// SetAction sets _idleTime. If Action returned before that, the previous value stays
			// (initially 0), so idle ends on the next frame.
			_idleTime -= Time.deltaTime;
            if (_idleTime <= 0f)
            {
                this.Fsm.Event("MAIN");
                return;
            }
        }

        private void Action()
        {
			if( _actor.State.IsDie() ) {
				this.Fsm.Event("MAIN");
				return;
			}

			// During a skill, no idle action is started and the timer is left untouched.
			if (_actor.SkillUser.IsUsingSkill())
            {
                return;
            }

            SetAction();
            _actor.CmdLook(null);
			_actor.CmdStop(_actionName, 0, blendFrame, 0f, true);
		}

		private void SetAction()
        {
            // The integer Random.Range excludes its upper bound, so the +1 lets the suffix reach
            // actionCount: "Idle" with a count of 3 gives Idle1 to Idle3.
            _actionName = actionName + Random.Range(1, actionCount + 1);
            _idleTime = actionTime;
			// A duration of zero or less means the length of the animation linked to the chosen
			// action. If no such action element exists, the time stays 0 and idle ends on the next
			// update.
			if( 0f >= _idleTime ) {
				float aniLength = 0f;
				EtActionBase.ActionElement action = _actor.Action.GetElement(_actionName);
				if (null != action) {
					aniLength = _actor.Animation.GetAniLength(action.szLinkAniName);
				}
				_idleTime = aniLength;
			}
        }
	}
}
