/*
 * At the table's update interval, chooses the actor's next state by firing FSM events. No choice
 * is made while a skill is in use, the actor is dead or it is hit. In auto battle the local actor
 * hunts monsters or switches to dungeon clearing. Otherwise, when a local actor exists, the actor
 * teleports near it beyond ten units, or searches for targets when very close. ProcessSkill either
 * fires SKILL or returns the squared distance to trace.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;
    using System.Collections.Generic;

    [ActionCategory("ProjectM")]
    public class PlayerBehaveMain : FsmStateAction
    {
		private const float TRACE_PROP_MAX_TIME = 10f;
		
		protected DnActor _actor = null;
		protected float _scanTime;

		private float updateTime;
		private int traceProb;
		private int skillProb;

		protected float tracePartyStartDistance = 0f;
        protected int usingLayer;

		protected MAAiComponent _aiReceiver = null;

		private DnProp OldProp;
		private float idle_time;
		
		private float fSearch_Distance = 5f;
		
        protected string[] idleAction = new string[2] {"IDLE", "STAND"};
        protected int[] idleRatio = new int[2];

		private float fTraceProbMaxTime = 10f;

        public PlayerBehaveMain()
        {
        }

        public override void OnEnter()
        {
			// Table values load only on the first entry. A non-player actor or a missing table
			// returns early, leaving updateTime at 0 and the search distance at 5, and the load is
			// never retried.
			if (null == _actor) {
				_actor = Owner.transform.parent.GetComponent<DnActor>();
				_aiReceiver = _actor.GetComponent<MAAiComponent>();
				
	            DnPlayerActor td_actor = _actor as DnPlayerActor;
				if( null == td_actor ) {
					return;
				}

				THplayerai _playerTable = td_actor.AITableData;
        	    if (_playerTable == null)
	            {
	                global::Debug.LogError("PlayerBehaveMain.OnEnter(), playerai Table is null!");
	                return;
	            }
	            updateTime = _playerTable._UpdateTime;

				idleRatio[0] = _playerTable._IdleProb;
				idleRatio[1] = _playerTable._StandProb;

	            traceProb = _playerTable._TraceProb;
	            skillProb = _playerTable._SkillProb;

				fSearch_Distance = _playerTable._Search_Distance;

				tracePartyStartDistance = _playerTable._Trace_Party_StartDistance;
				// Published so the idle action uses the same party start distance.
				this.Fsm.GetFsmFloat("tracePartyStartDist").Value = tracePartyStartDistance;

				usingLayer = _playerTable._UsingLayer;
			}

			// Zeroing the timer makes the first update after entering decide at once.
			_scanTime = 0f;
        }

        public override void OnUpdate()
        {
			_scanTime -= Time.deltaTime;
            if (0f < _scanTime)
            {
                return;
            }
            // Adding keeps a steady cadence. With an updateTime of 0, a decision runs every frame.
            _scanTime += updateTime;

			if (_actor.SkillUser.IsUsingSkill())
            {
                return;
            }

			if( _actor.State.IsDie() )
            {
                return;
            }

			if( _actor.State.IsState(DnActorState.ActorState.Hit) ) {
				return;
			}

			// Non-local actors in auto battle skip this branch and use the follow logic below.
			if( Task<AiBattleTask>.Instance.autoBattle && _actor == DnActor.s_LocalActor ) {
				if(DnMainFrame.sceneType != DnMainFrame.SceneType.tutorial) {
					if (Task<AiBattleTask>.Instance.IsClearAutoTarget()) {
						if (Singleton<DnRandomDungeon>.Instance.IsDungeonClear) {
							this.Fsm.Event("AUTO_DUNGEON_CLEAR");
						} else {
							ProcessIdle();
						}
						return;
					}
				}

				_aiReceiver.GetNearTarget(fSearch_Distance, true);
				if(_aiReceiver.target != null) {
					ProcessAutoTarget();
					return;
				}

				// 주변에 몬스터가 없으므로 벽을 우회해서 갈수 있는 몬스터와 가까운 타겟을 찾아낸다.
				int iRetInt = 0;
				if( null == _aiReceiver.target ) {
					global::Debug.Log("PlayerBehaveMain : SetTargetMonster -> " + _actor.name);
					// A -3 result is retried with true. If -3 persists and no target is found,
					// WALK fires outside the tutorial instead of idling.
					iRetInt = Task<AiBattleTask>.Instance.SetTargetMonster(ref _aiReceiver, false);
					if(iRetInt == -3) {
						//막힌 건가? 보이는 모든 몬스터로 타겟을 설정한다.
						iRetInt = Task<AiBattleTask>.Instance.SetTargetMonster(ref _aiReceiver, true);
					}
				}

				if( null == _aiReceiver.target ) {
					if(iRetInt == -3) {
						//'-3' 막힌 경로라서 타겟을 찾지 못한 경우
						if(DnMainFrame.sceneType == DnMainFrame.SceneType.tutorial)
							ProcessIdle();
						else
							this.Fsm.Event("WALK");
					} else {
						ProcessIdle();
					}
					return;
				}

				if( null != _aiReceiver.target ) {
					ProcessAutoTarget();
					return;
				}

			} else if( null != DnActor.s_LocalActor ) {
				float distance = (DnActor.s_LocalActor.trans.position - _actor.trans.position).sqrMagnitude;
				// 100 is ten units squared. Each of up to ten tries picks a point within 3 units
				// of the local actor and rejects it on a nonzero DnHeightDivision attribute. Its
				// height comes from a 20-unit downward ray from y=10 against "background", or from
				// DnHeightDivision, plus 0.1.
				if( distance > 100.0f ) {
					for(int i=0; i<10; ++i) {
						Vector3 randPos = DnActor.s_LocalActor.trans.position;
						randPos.x += Random.Range(-3f, 3f);
						randPos.z += Random.Range(-3f, 3f);
						if( null != DnHeightDivision.Instance && 0 != DnHeightDivision.Instance.GetAttribute(randPos) ) continue;
						randPos.y = 10f;
						Ray ray = new Ray(randPos, Vector3.down);
						RaycastHit hit;
						if( Physics.Raycast(ray, out hit, 20f, 1 << LayerMask.NameToLayer("background")) ) {
							randPos.y = hit.point.y + 0.1f;
						} else {
							randPos.y = DnHeightDivision.Instance.GetHeight(randPos.x, randPos.z) + 0.1f;
						}

						_actor.trans.position = randPos;
						// The actor is removed from its old target's targetedList before the
						// target is cleared. If all ten tries are rejected, no teleport happens
						// and control falls to the target check.
						if(_aiReceiver.target) {
							_aiReceiver.target.targetedList.Remove(_actor);
							_aiReceiver.target = null;
						}
						_actor.Action.ResetMixedAction(true);
						_actor.CmdStop("Stand", 0, 2f, 0f, true);
						_actor.CmdLook(null);
						return;
					}
				} else if( distance < 2f ) {
					_aiReceiver.GetNearTarget(fSearch_Distance, true);
					if(_aiReceiver.target != null) {
						ProcessAutoTarget();
						return;
					}

					// 주변에 몬스터가 없으므로 벽을 우회해서 갈수 있는 몬스터와 가까운 타겟을 찾아낸다.
					int iRetInt = 0;
					if( null == _aiReceiver.target ) {
						global::Debug.Log("PlayerBehaveMain : SetTargetMonster -> " + _actor.name);
						iRetInt = Task<AiBattleTask>.Instance.SetTargetMonster(ref _aiReceiver, false);
					}

					if( null == _aiReceiver.target ) {
						if(iRetInt == -3) {
							//'-3' 막힌 경로라서 타겟을 찾지 못한 경우
							if(DnMainFrame.sceneType == DnMainFrame.SceneType.tutorial)
								ProcessIdle();
							else
								this.Fsm.Event("WALK");
						} else {
							ProcessIdle();
						}
						return;
					}

					if( null != _aiReceiver.target ) {
						ProcessAutoTarget();
						return;
					}
				}

				if( null == _aiReceiver.target ) {
					ProcessIdle();
					return;
				}

				float traceDistance = 0f;
	            // Random.Range(0, 100) gives 0 to 99, so a skillProb of 30 means a 30% chance.
	            // Otherwise nothing fires this tick.
	            if (Random.Range(0, 100) < skillProb)
	            {
	                traceDistance = ProcessSkill(_aiReceiver.target);
	            }

	            if (0f < traceDistance)
	            {
	                // This stores the squared distance returned by ProcessSkill.
	                this.Fsm.GetFsmFloat("traceDistance").Value = traceDistance;
	                this.Fsm.Event("TRACE");
	                return;
	            }
			}
		}

        /// <summary>
        /// A non-local actor farther from the local actor's HitPosition than
        /// tracePartyStartDistance gets WALK. Otherwise the event comes from
        /// SundriesFunc.GetRandomValue over idleAction with the table's idleRatio.
        /// </summary>
        private void ProcessIdle()
        {
			if( null == DnActor.s_LocalActor ) {
				return;
			}

			if( DnActor.s_LocalActor != _actor ) {
				float distance = (DnActor.s_LocalActor.HitPosition - _actor.trans.position).sqrMagnitude;
				if(distance > (tracePartyStartDistance * tracePartyStartDistance)) {
					this.Fsm.Event("WALK");
					return;
				}
			}

			this.Fsm.Event(SundriesFunc.GetRandomValue<string, int>(idleAction, idleRatio, null));
        }
		
		/// <summary>
		/// Returns 0 for a null target or after firing SKILL; otherwise returns the squared
		/// distance. Skill ranges compare the true distance: the default skill first, then the
		/// first skill with cool time percent exactly 0 and AIUseDistance above the distance.
		/// Example: a target 4 units away, with range 2 and no ready skill, returns 16.
		/// </summary>
		private float ProcessSkill(DnActor target)
        {
            if (null == target)
            {
                return 0f;
            }

            DnActorState targetState = target.GetComponent<DnActorState>();

			float distance = (target.HitPosition - _actor.trans.position).sqrMagnitude;

            float absDistance = Mathf.Sqrt(distance);

            if (absDistance < _actor.SkillUser.GetDefaultSkill().AIUseDistance )
            {
                this.Fsm.Event("SKILL");
                return 0f;
            }

            List<DnSkill> skillTable = _actor.SkillUser.GetSkillList();

            foreach (DnSkill skill in skillTable)
            {
                if (null == skill) continue;
                if (0f != skill.GetCoolTimePercent()) continue;
                if (absDistance >= skill.AIUseDistance) continue;

                this.Fsm.Event("SKILL");

                return 0f;
            }

            return distance;
        }

		/// <summary>
		/// Unlike the follow branch, this does not store the trace distance in the FSM.
		/// </summary>
		private void ProcessAutoTarget() {
			if(null == _aiReceiver.target) {
				return;
			}

			float traceDistance;
			traceDistance = ProcessSkill(_aiReceiver.target);
			if( 0f < traceDistance) {
				this.Fsm.Event("AUTO_TRACE_TARGET");
			}
		}

		private void ProcessAutoProp() {
			if(null == _aiReceiver.prop) {
				return;
			}

			float distance = (_aiReceiver.propPos - _actor.trans.position).sqrMagnitude;
			// 2 squared is about 1.41 units: beyond that the prop is traced, within it the prop is
			// attacked.
			if( distance > 2f ) {
            	this.Fsm.Event("AUTO_TRACE_PROP");
			} else {
            	this.Fsm.Event("ATTACK_PROP");
			}
		}
	}
}
