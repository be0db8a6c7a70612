/*
 * Walks an AI actor toward a snapshot of its target's position, issuing a move to a random nearby
 * point every actionTime seconds. The move is offset sideways when a live teammate is in front. It
 * leaves through "MAIN" when the target is gone or dead, when the actor is within the smaller of
 * the stop and trace distances, is hit, enters Stay, stalls for 2 s or is over 10 units from the
 * local actor. It leaves through "USER_CONTROL" when the controller stick is pressed. Settings
 * come from the actor's THplayerai row, or from row 1 for non-player actors.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]

    public class PlayerBehaveTrace : FsmStateAction
    {
        private string actionName;
        private float actionTime = 0.0f;

        /// <summary>
        /// Compared with the FSM traceDistance; the smaller of the two sets the arrival radius.
        /// </summary>
        private float traceStopRange = 0.0f;

        private float blendFrame = 0.0f;
		/// <summary>
		/// Stall detector: retryTime counts down while the actor stays within 1 unit of lastPos.
		/// </summary>
		protected float retryTime = 2.0f;
		protected Vector3 lastPos = Vector3.zero;

        protected float checkDistance = 0.0f;
        /// <summary>
        /// Yaw in degrees used to turn the move offset away from a teammate ahead.
        /// </summary>
        protected float angleDir = 0.0f;
        /// <summary>
        /// Half-width of the square around the target position in which move points are picked.
        /// </summary>
        protected float targetPosDistance = 0.0f;

        protected DnActor _actor;
        protected float _traceTime;
        protected float _traceDistance;

        protected MAAiComponent _aiReceiver;
        /// <summary>
        /// Captured only in OnEnter, so a target that moves is not followed until the state is
        /// entered again.
        /// </summary>
        protected Vector3 _targetPos;
 
        public override void Reset()
        {
            actionName = "Walk";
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
                    // With no table row the entry stops here, before the timers are set or any
                    // move is issued.
                    if (table == null) return;

                    blendFrame = table._BlendFrame;
                    actionTime = table._Trace_DurationTime;
                    traceStopRange = table._Trace_StopDistance;
                    checkDistance = table._Trace_CheckDistance;
                    angleDir = table._Trace_AngleDir;
                    targetPosDistance = table._Trace_TargetPosDistance;
                }
                else
                {
                    THplayerai table = Singleton<DnTableMng>.Instance.GetItem<THplayerai>(1, false);
                    if (table == null) return;

                    blendFrame = table._BlendFrame;
                    actionTime = table._Trace_DurationTime;
                    traceStopRange = table._Trace_StopDistance;
                    checkDistance = table._Trace_CheckDistance;
                    angleDir = table._Trace_AngleDir;
                    targetPosDistance = table._Trace_TargetPosDistance;
                }
            }

            _traceTime = actionTime;
            // Read again on every entry, unlike the table values.
            _traceDistance = Fsm.GetFsmFloat("traceDistance").Value;

            if(_aiReceiver.target == null || _aiReceiver.target.State.IsDie()) //BehaveSkill에도 있는데 그 사이에 목표가 없어지는 경우가 있다
            {
                Fsm.Event("MAIN");
                return;
            }


            _targetPos = _aiReceiver.target.HitPosition;

			_aiReceiver.onHit = false;

			retryTime = 2.0f;
			// A lastPos of zero makes the first update record the real position, unless the actor
			// is within 1 unit of the origin.
			lastPos = Vector3.zero;

			Action();
        }

        public override void OnUpdate()
        {
			// 컨트롤러가 셋팅돼있고 마우스가 떨어져있으면 사용자 컨트롤로 돌려준다.
			if (GameDefine.enableControllerPartyMember && _actor is DnLocalPlayerActor)
			{
			    DnLocalPlayerActor local = (DnLocalPlayerActor) _actor;
				if (local.m_Controller[0] != null)
				{
				    Vector3 press = MathEx.Vec2toVec3(local.m_Controller[0].Position);
				    if (press.sqrMagnitude > 0.01f)
				    {
	                    _actor.Action.ResetMixedAction(true);
	                    _actor.CmdStop("Stand", 0, 2.0f, 0.0f, true);
	                    _actor.CmdLook(- MathEx.Vec3toVec2(press).normalized, false);
	                    _aiReceiver.target = null;
	                    Fsm.Event("USER_CONTROL");
	                    return;
	                }
				}
            }

            // While a skill plays, all timers and exit checks are paused.
            if (_actor.SkillUser.IsUsingSkill())
			{
				return;
			}

			if (_actor.State.IsState(DnActorState.ActorState.Stay))
			{
				Fsm.Event("MAIN");
				return;
			}

			// Moving less than 1 unit for 2 s drops the target, removes this actor from its
			// targetedList and exits; any larger move restarts the window at the new position.
			float testDistance = (lastPos - _actor.trans.position).sqrMagnitude;
			if (testDistance < 1.0f)
			{
				retryTime -= Time.deltaTime;
				if (retryTime <= 0.0f)
				{
					if (_aiReceiver.target)
					{
						_aiReceiver.target.targetedList.Remove(_actor);
						_aiReceiver.target = null;
					}

					Fsm.Event("MAIN");
					return;
				}
			}
			else
			{
				retryTime = 2.0f;
				lastPos = _actor.trans.position;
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

            testDistance = (_targetPos - _actor.trans.position).sqrMagnitude;
            // Distances are compared squared: a stop range of 2 and a traceDistance of 3 give 4,
            // so the trace ends inside 2 units.
            float testTraceDistance = Mathf.Min(traceStopRange * traceStopRange, _traceDistance * _traceDistance);

			if (testDistance < testTraceDistance)
			{
                Fsm.Event("MAIN");
                return;
			}

            if (_aiReceiver.onHit)
            {
                Fsm.Event("MAIN");
                return;
            }
            
            // Adding actionTime keeps the overshoot: with an actionTime of 0.5 and a timer at
            // -0.02, the next move comes after 0.48 s.
            _traceTime -= Time.deltaTime;
            if (_traceTime > 0.0f)
                return;

            _traceTime += actionTime;
            Action();
        }

        /// <summary>
        /// Re-validates the actor and target, then issues one move; it is called on entry and
        /// whenever the trace timer expires.
        /// </summary>
        void Action()
        {
			if (_actor.State.IsDie() || 
				_aiReceiver.target == null || _aiReceiver.target.State.IsDie())
            {
                Fsm.Event("MAIN");
                return;
            }

            DnActor targetObj = null;
            Vector3 vecObj;
            Vector3 avoidVec = Vector3.zero;

            // 전방에 같은 팀 확인
            float dirValue = 0.0f;
            // Takes the first live teammate among the actors CalcHitObject returns ahead of the
            // actor that lies within checkDistance.
            List<DnActor> targetList = MGHitObject.CalcHitObject<DnActor>(_actor.trans.position, _actor.trans.forward, 0.0f, checkDistance, 0.0f, 1.0f, 0.0f, 180.0f );
            foreach (DnActor dnActor in targetList)
            {
                if (dnActor == _actor)
                    continue;

                if (_actor.State.Team != dnActor.State.Team)
                    continue;

                if (dnActor.State.IsDie())
                    continue;

                vecObj = dnActor.HitPosition - _actor.trans.position;
                float testDistance = vecObj.sqrMagnitude;
                if (testDistance > checkDistance * checkDistance)
                    continue;

                targetObj = dnActor;
                break;
            }

            if (targetObj != null)
            {
                // AngleDir gives -1 or 1 for the side the teammate is on and rotates the forward
                // vector by +angleDir or -angleDir; any other value leaves avoidVec at zero.
                dirValue = SundriesFunc.AngleDir(_actor.trans.forward, targetObj.HitPosition - _actor.trans.position, _actor.trans.up);
                if (dirValue == -1.0f)
                {
                    avoidVec = MathEx.TransformNormal(_actor.trans.forward.normalized, Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, angleDir, 0), Vector3.one));
                }
                else if (dirValue == 1.0f)
                {
                    avoidVec = MathEx.TransformNormal(_actor.trans.forward.normalized, Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, -angleDir, 0), Vector3.one));
                }
            }
            
			Vector3 randomTargetPos;
            // Tries up to 10 random points in the square around _targetPos and rejects those with
            // a non-zero height attribute; if all 10 fail, no move is issued this time.
            for (int i = 0; i < 10; ++i)
            {
                randomTargetPos = _targetPos;
                randomTargetPos.x += UnityEngine.Random.Range(-targetPosDistance, targetPosDistance);
                randomTargetPos.z += UnityEngine.Random.Range(-targetPosDistance, targetPosDistance);

                if (null != DnHeightDivision.Instance && 0 != DnHeightDivision.Instance.GetAttribute(randomTargetPos)) continue;
                
                // The actor faces the random point itself but walks to that point plus avoidVec.
                _actor.CmdLook(MathEx.Vec3toVec2(randomTargetPos - _actor.trans.position).normalized, false);
                _actor.CmdMove(randomTargetPos + avoidVec, actionName, 0, blendFrame);
                break;
            }
        }
    }
}
