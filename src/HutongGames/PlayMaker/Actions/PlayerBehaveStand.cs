/*
 * Idle state for an AI actor: it plays the stand action for a set time and leaves through "MAIN"
 * when the actor is hit, gains a target or prop, is too far from the local actor, or the time runs
 * out. Player actors take the animation name, blend and duration from their own THplayerai row;
 * other actors use table row 1.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]

    public class PlayerBehaveStand : FsmStateAction
    {
        /// <summary>
        /// Defaults to "Stand" through Reset and is replaced by the table value when one is found.
        /// </summary>
        private string actionName;
        private float actionTime = 0.0f;
        private float blendFrame = 0.0f;

        protected DnActor _actor;
        protected float _standTime;

        /// <summary>
        /// Read once from the FSM float "tracePartyStartDist" on the first entry.
        /// </summary>
        protected float tracePartyStartDistance;
        protected MAAiComponent _aiReceiver;

        public override void Reset()
        {
            actionName = "Stand";
        }

        public override void OnEnter()
        {
            if (_actor == null)
            {
                _actor = Owner.transform.parent.GetComponent<DnActor>();
				
                DnPlayerActor playerActor = _actor as DnPlayerActor;
                if (playerActor != null)
                {
                    THplayerai table = playerActor.AITableData;
                    if (table != null)
                    {
                        blendFrame = table._BlendFrame;
                        actionName = table._Stand_ActionName;
                        actionTime = table._Stand_DurationTime;
                    }
                }
                else
                {
                    THplayerai table = Singleton<DnTableMng>.Instance.GetItem<THplayerai>(1, false);
                    if (table != null)
                    {
                        blendFrame = table._BlendFrame;
                        actionName = table._Stand_ActionName;
                        actionTime = table._Stand_DurationTime;
                    }
                }

                _aiReceiver = _actor.GetComponent<MAAiComponent>();
                tracePartyStartDistance = Fsm.GetFsmFloat("tracePartyStartDist").Value;
            }

			// The timer restarts on every entry, while the table values are loaded only once.
			_standTime = actionTime;

			// Clears onHit so that only hits taken after entry end the idle.
			_aiReceiver.onHit = false;

			Action();
        }

        public override void OnUpdate()
        {
			if (_aiReceiver.onHit || _aiReceiver.target || _aiReceiver.prop)
			{
				Fsm.Event("MAIN");
				return;
			}

			// Two distance checks follow, and the smaller limit decides: with a
			// tracePartyStartDist of 6 the state ends past 6 units, and any value above 10 is
			// capped by the second check.
			if (DnActor.s_LocalActor != null && DnActor.s_LocalActor != _actor)
			{
				float actorDist = (DnActor.s_LocalActor.trans.position - _actor.trans.position).sqrMagnitude;
				if (actorDist > (tracePartyStartDistance * tracePartyStartDistance))
				{
					Fsm.Event("MAIN");
					return;
				}
			}

			if (DnActor.s_LocalActor != null && _actor != DnActor.s_LocalActor)
			{
				float actorDist = (DnActor.s_LocalActor.trans.position - _actor.trans.position).sqrMagnitude;
				if (actorDist > (10 * 10))
				{
					Fsm.Event("MAIN");
					return;
				}
			}

			_standTime -= Time.deltaTime;

			if (_standTime <= 0.0f)
			{
				Fsm.Event("MAIN");
				return;
			}
        }

        /// <summary>
        /// Skips the stand command while a skill plays, so the skill's animation is not cut off.
        /// </summary>
        void Action()
        {
            if (_actor.State.IsDie())
            {
                Fsm.Event("MAIN");
                return;
            }

			if (_actor.SkillUser.IsUsingSkill())
				return;

			_actor.CmdLook(null);
			_actor.CmdStop(actionName, 0, blendFrame, 0.0f, true);
        }
    }
}
