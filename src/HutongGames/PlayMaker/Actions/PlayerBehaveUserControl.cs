/*
 * Hands the actor to the player: entry stops all motion and looking, clears the target and
 * disables the AI component. OnUpdate sends "MAIN" once the local controller stick has stayed
 * fully released for _wait_max_time seconds. Table values are loaded on the first entry in the
 * same way as in the other states.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]

    public class PlayerBehaveUserControl : FsmStateAction
    {
		private string actionName;
        private float actionTime = 0.0f;

        private float blendFrame = 0.0f;
		protected DnActor _actor;
		protected MAAiComponent _aiReceiver;
        protected float _waitTime;
        /// <summary>
        /// 0.1 s of continuous release is required before AI control resumes.
        /// </summary>
        const float _wait_max_time = 0.1f;

        public override void Reset()
        {
            actionName = "Stand";
        }

        public override void OnEnter()
        {
            if (_actor == null)
            {
                _actor = Owner.transform.parent.GetComponent<DnActor>();
                _aiReceiver = _actor.GetComponent<MAAiComponent>();

                DnPlayerActor playerActor = _actor as DnPlayerActor;
                if (playerActor != null)
                {
                    THplayerai table = playerActor.AITableData;
                    if (table == null) return;

                    blendFrame = table._BlendFrame;
                    actionName = table._Stand_ActionName;
                    actionTime = table._Stand_DurationTime;
                }
                else
                {
                    THplayerai table = Singleton<DnTableMng>.Instance.GetItem<THplayerai>(1, false);
                    if (table == null) return;

                    blendFrame = table._BlendFrame;
                    actionName = table._Stand_ActionName;
                    actionTime = table._Stand_DurationTime;
                }
                
                _waitTime = _wait_max_time;
            }

            _actor.Action.ResetMixedAction(true);
			_actor.Movement.ResetMove();
			_actor.Movement.ResetLook();
			_actor.CmdStop("Stand", 0, 2.0f, 0.0f, true);
			_actor.CmdLook(null);

            _aiReceiver.target = null;
            // The AI component stays disabled for the whole time the state is active.
            _aiReceiver.enabled = false;
        }

        public override void OnUpdate()
        {
			if (GameDefine.enableControllerPartyMember && _actor is DnLocalPlayerActor)
			{
			    DnLocalPlayerActor local = (DnLocalPlayerActor) _actor;
				if (local.m_Controller[0] != null)
				{
					// Release means an exact zero vector, which is stricter than the 0.01 squared
					// threshold that the AI states use to enter this state.
					if (MathEx.Vec2toVec3(local.m_Controller[0].Position).sqrMagnitude == 0.0f)
					{
						// At 60 fps the countdown takes about 6 updates; any deflection resets it
						// below.
						_waitTime -= Time.deltaTime;
						if (_waitTime <= 0.0f)
						{
							// Control goes back to the AI through the FSM's "MAIN" transition.
							Fsm.Event("MAIN");
						}
						return;
					}

					_waitTime = _wait_max_time;
				}
            }
        }
    }
}
