/*
 * Drives a party follower's walk state: it keeps picking a random open point near the local player
 * and orders the actor to walk there. OnEnter caches the actor and its AI component once, loads
 * timing and distance values from the actor's AI table, and issues the first move through Action.
 * OnUpdate checks a chain of exit conditions each frame (player stick input, arrival, being stuck,
 * being too far, being close enough, death) and raises USER_CONTROL or MAIN. Otherwise, each time
 * the walk timer runs out, it calls Action again for a new point. Most exits to MAIN also clear
 * the move-speed resistance that Action sets.
 */
using System;
using System.Collections.Generic;
using Behave.Runtime;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ProjectM")]
	/// <summary>
	/// walk 상태 행위
	/// </summary>
	public class PlayerBehaveWalk : FsmStateAction
	{
		// 액션명
		private string actionName = "";

		// 액션 시간
		private float actionTime = 0.0f;

		// 블렌드 프레임
		private float blendFrame = 0.0f;

		/////////////////////////////////////////////////////////////////////////////
		// 플레이어AI테이블
		// Walk에 대한 멤버
		private float mTraceDurationTime     = 0.0f;
		/// <summary>
		/// Compared squared in OnUpdate: a follower within this distance of the local player stops
		/// walking. Action also uses 1.5 times this value as the half-width of the random target
		/// square.
		/// </summary>
		private float mTraceStopDistance     = 0.0f;

		/// <summary>
		/// Set on the first OnEnter from the owner's parent object and kept for later entries, so
		/// the AI table is read only once.
		/// </summary>
		protected DnActor      _actor;
		/// <summary>
		/// Countdown until Action picks a new point. It starts at the trace duration and is topped
		/// up by actionTime each time it expires.
		/// </summary>
		protected float        _walkTime   = 0.0f;
		protected MAAiComponent _aiReceiver = null;

		protected Vector3 vResult = Vector3.zero;

		/// <summary>
		/// Seconds the actor may stay within one unit of lastPos before the walk is abandoned. It
		/// is reset to 2 whenever the actor moves further than that.
		/// </summary>
		protected float retryTime = 2.0f;
		/// <summary>
		/// Position at the last frame the actor counted as moving. It starts at zero, so the first
		/// check compares against the origin.
		/// </summary>
		protected Vector3 lastPos = Vector3.zero;
		
		/// <summary>
		/// Destination of the most recent move order, used to detect arrival when there is no
		/// target.
		/// </summary>
		private Vector3 lastMovePosition = Vector3.zero;

		public override void Reset()
		{
			// Default animation name, overwritten by the AI table on the first OnEnter.
			actionName = "Walk";
		}

		public override void OnEnter()
		{
			if( _actor == null )
			{
				_actor = Owner.transform.parent.GetComponent<DnActor>();
				_aiReceiver = _actor.GetComponent<MAAiComponent>();

                // Player actors use their own AI table; other actors fall back to the table row
                // with ID 1.
                DnPlayerActor playerActor = _actor as DnPlayerActor;
                if (playerActor != null)
                {
                    THplayerai pThePlayerAI = playerActor.AITableData;
                    // Without a table, the rest of OnEnter is skipped for this entry and the
                    // fields keep their defaults.
                    if (pThePlayerAI == null)
                        return;

                    blendFrame = pThePlayerAI._BlendFrame;
                    actionName = pThePlayerAI._Walk_ActionName;
                    actionTime = pThePlayerAI._Walk_DurationTime;
                    mTraceDurationTime = pThePlayerAI._Trace_Party_DurationTime;
                    mTraceStopDistance = pThePlayerAI._Trace_Party_StopDistance;
                }
                else
                {
                    THplayerai pThePlayerAI = Singleton<DnTableMng>.Instance.GetItem<THplayerai>(1, false);
                    if (pThePlayerAI == null)
                        return;

                    blendFrame = pThePlayerAI._BlendFrame;
                    actionName = pThePlayerAI._Walk_ActionName;
                    actionTime = pThePlayerAI._Walk_DurationTime;
                    mTraceDurationTime = pThePlayerAI._Trace_Party_DurationTime;
                    mTraceStopDistance = pThePlayerAI._Trace_Party_StopDistance;
                }
			}
            // The first re-pick waits the trace duration; later ones wait actionTime.
            _walkTime = mTraceDurationTime;
			_aiReceiver.onHit = false;
			
			retryTime = 2.0f;
			lastPos = Vector3.zero;

            ApplyAIMoveSpeedResistance(0.0f);

            // Action can raise MAIN during OnEnter itself, for example when the actor or the local
            // player is dead.
            Action();
		}

        private void ApplyAIMoveSpeedResistance(float fValue)
        {
            if (_actor != null)
                _actor.State.AI_MoveSpeedResistanceRatio = fValue;
        }

		public override void OnUpdate()
		{
			// Stick input on the local player's first controller hands control back to the player.
			// The squared threshold of 0.01 means a stick deflection above 0.1.
			if (GameDefine.enableControllerPartyMember && _actor is DnLocalPlayerActor &&
				((DnLocalPlayerActor)_actor).m_Controller[0] != null)
			{
				Vector3 vDir = ((DnLocalPlayerActor)_actor).m_Controller[0].Position.Vec2toVec3();
				if (vDir.sqrMagnitude > 0.01f)
				{
					_actor.Action.ResetMixedAction(true);
					_actor.CmdStop("Stand", 0, 2f, 0f, true);
					_actor.CmdLook(-vDir.Vec3toVec2().normalized, false);

					_aiReceiver.target = null;

					Fsm.Event("USER_CONTROL");

					return;
				}
			}

			if (_aiReceiver.target == null)
			{
				// A squared distance under 1 means the actor is within one unit of the chosen
				// point. Arrival is only checked when there is no target.
				float distance = (lastMovePosition - _actor.trans.position).sqrMagnitude;
				// 목적지위치에 도달했으면. main 상태로 다시가자
				if (distance < 1.0f)
				{
                    ApplyAIMoveSpeedResistance(0.0f);

					Fsm.Event("MAIN");
					return;
				}
			}
			
			// 로즌자 멈흠을 검출
			float mooveDist = (lastPos - _actor.trans.position).sqrMagnitude;
			// Moving less than one unit from lastPos uses up retryTime. After about 2 seconds
			// without larger movement, the target is released and the state returns to MAIN.
			if (mooveDist < 1.0f)
			{
				retryTime -= Time.deltaTime;
				if (retryTime <= 0.0f)
				{
					if (_aiReceiver.target)
					{
						_aiReceiver.target.targetedList.Remove(_actor);
						_aiReceiver.target = null;
					}
                    
                    ApplyAIMoveSpeedResistance(0.0f);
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
				float directSqrDist = (DnActor.s_LocalActor.trans.position - _actor.trans.position).sqrMagnitude;

				// 팔로워들은 주기적으로 자기 자신과 로컬과의 거리를 체크해서 일정 거리이상 떨어져있으면 텔포
				if( directSqrDist > (10.0f * 10.0f) )
				{
					Fsm.Event( "MAIN" );
					return;
				}
			}
			
			
			// 트레이스 상태에서 멈추는 거리보다 파티원과 가까워지면 그냥 리턴..
			if ( DnActor.s_LocalActor != null && DnActor.s_LocalActor != _actor )
			{
				mooveDist = (DnActor.s_LocalActor.trans.position - _actor.trans.position).sqrMagnitude;
				if ( mooveDist < (mTraceStopDistance * mTraceStopDistance) )
				{
                    ApplyAIMoveSpeedResistance(0.0f);
					Fsm.Event("MAIN");
					return;
				}
			}

			// 사망하거나, 리더사망등이면 그냥 리턴
			if (_actor.State.IsDie() || DnActor.s_LocalActor == null || DnActor.s_LocalActor.State.IsDie())
			{
                ApplyAIMoveSpeedResistance(0.0f);
				Fsm.Event("MAIN");
				return;
			}
						
			_walkTime -= Time.deltaTime;
			if( _walkTime > 0.0f )
				return;
			
			// Adding rather than assigning keeps the overshoot. For example, with actionTime 3 and
			// _walkTime at -0.02, the next pick comes 2.98 seconds later.
			_walkTime += actionTime;

			// A hit or a newly acquired target ends the walk so the main state can react.
			if( _aiReceiver.onHit || _aiReceiver.target )
			{
                ApplyAIMoveSpeedResistance(0.0f);
				Fsm.Event("MAIN");
				return;
			}

			Action();
		}

        private void Action()
        {
            // 사망하거나, 리더사망등이면 그냥 리턴
            if (_actor.State.IsDie() || DnActor.s_LocalActor == null || DnActor.s_LocalActor.State.IsDie())
            {
                Fsm.Event("MAIN");
                return;
            }

            // An actor that is already moving is sent back to MAIN instead of getting a second
            // move order.
            if (_actor.State.IsState(DnActorState.ActorState.Move))
            {
                Fsm.Event("MAIN");
                return;
            }

            // When this actor is the local player and has a target, GetNearTarget is passed the
            // squared player-to-target distance. Any monster it returns becomes the new target.
            if ( _aiReceiver.target != null && DnActor.s_LocalActor == _actor )
            {
                float distance = (DnActor.s_LocalActor.trans.position - _aiReceiver.target.trans.position).sqrMagnitude;
                DnMonsterActor _monster = _aiReceiver.GetNearTarget(distance, false) as DnMonsterActor;

                if (_monster != null)
                {
                    _aiReceiver.target = _monster;
                    Fsm.Event("MAIN");
                    return;
                }
            }

            // 스킬 사용시는 패스
            if (_actor.SkillUser.IsUsingSkill())
                return;

            //=====================================================================
            // 랜덤하게 타겟명령을 내린다.
            float fOffset = mTraceStopDistance * 1.5f;

            // Up to ten candidates are tried, and a point whose height-division attribute is
            // nonzero is rejected. If all ten are rejected, no move is issued and lastMovePosition
            // keeps its old value. Example: a stop distance of 2 gives fOffset 3, so candidates
            // fall in a 6 by 6 square centered on the local player.
            for (int i = 0; i < 10; ++i)
            {
                vResult = DnActor.s_LocalActor.trans.position;
                vResult.x += UnityEngine.Random.Range(-fOffset, fOffset);
                vResult.z += UnityEngine.Random.Range(-fOffset, fOffset);

                if (DnHeightDivision.Instance != null)
                {
                    // AABB 체크
                    if (DnHeightDivision.Instance.GetAttribute(vResult) != 0 )
                        continue;
                }
				
                // The -0.3 resistance stays set until one of the exit paths resets it to 0.
                ApplyAIMoveSpeedResistance(-0.3f);
                _actor.CmdLook(MathEx.Vec3toVec2(vResult - _actor.trans.position).normalized, false);
                _actor.CmdMove(vResult, actionName, 0, blendFrame);
				lastMovePosition = vResult;
                break;
            }
            //=====================================================================
        }
	}
}
