/*
 * Drives an AI-controlled player actor in combat: each update it faces the current target and
 * picks one action. The choices are a chance-based dodge or tackle cast from the tribute slot, a
 * random ready skill from SKILL1 to SKILL3, holding the virtual button for the default attack, or
 * walking toward the target. OnEnter caches the actor, its AI component and the default skill's
 * range once, then resets motion and the per-entry timers. Control leaves through FSM events:
 * "MAIN" on death or a lost target, and "USER_CONTROL" when the local controller stick is pressed.
 * The actor's pushVirtualButton flag is the state shared with the rest of the game, and it is
 * cleared on entry and exit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]

    public class PlayerBehaveSkill : FsmStateAction
    {
        // 보스는 기본스킬 공격중(쿨타임만큼 연타) 다른 게 시전되는 경우가 많으므로 
        // 그걸 방지하기 위해 일정 시간 이상 눌렸으면 키를 놓도록 한다.
        private float bossSkillCoolTime = BOSS_SKILL_COOL_TIME;
        private const float BOSS_SKILL_COOL_TIME = 3.0f;

        protected DnPlayerActor _actor;
        protected MAAiComponent _aiReceiver;
        /// <summary>
        /// AIUseDistance of the slot 0 skill, read on the first entry; it stays 0 if that slot is
        /// empty, so the default attack is then held only at an edge distance of 0 or less.
        /// </summary>
        protected float abailableAttackDist = 0.0f;
        protected MASkillUser.DefaultSkillSet defaultSkillSet; // Cache..
        /// <summary>
        /// Reused buffer of candidate slot indices, cleared at the start of each UpdateSkill scan.
        /// </summary>
        List<int> ListResultSkillSlot = new List<int>();
        /// <summary>
        /// Seconds spent with a skill playing and no target; after 0.5 s a search within radius 10
        /// runs and the counter restarts.
        /// </summary>
        float elapsedTime_LostTarget = 0.0f; // target을 찾지 못했을 경우

        /// <summary>
        /// Reset to 0 on entry and decremented while positive; the move branch in OnUpdate runs
        /// only while it is at or below 0.
        /// </summary>
        private float moveCooltime = 0.0f;

        /// <summary>
        /// Percent chances passed to CastThumble, which succeeds when a 0 to 99 roll is below them;
        /// classes not listed in OnEnter keep 0, so their rolls never succeed.
        /// </summary>
        int AttackThumbleProb = 0;
        int EvadeThumbleProb = 0;

        public override void OnEnter()
        {
            // One-time setup, guarded by _actor being null; the FSM owner sits under the actor, so
            // the actor is taken from the parent transform.
            if (_actor == null)
            {
                _actor = Owner.transform.parent.GetComponent<DnPlayerActor>();
                _aiReceiver = _actor.GetComponent<MAAiComponent>();

                // Cache
                DnSkill defaultSkill = _actor.SkillUser.GetSlotSkill(0);
                // With no slot 0 skill, defaultSkillSet and abailableAttackDist keep their current
                // values.
                if (defaultSkill != null)
                {
                    defaultSkillSet = _actor.SkillUser.GetDefaultSkillList().Find(delegate (MASkillUser.DefaultSkillSet p)
                                                                                  {
                                                                                      return p.GroupID == defaultSkill.GroupID;
                                                                                  });

                    abailableAttackDist = defaultSkill.AIUseDistance;
                }

                switch (_actor.State.ClassID)
                {
                    case (int) eActorClass.ACTOR_CLASS_DECKARD:  // 데커드
                    case (int) eActorClass.ACTOR_CLASS_BERSERKER: // 버서커
                        AttackThumbleProb = 50;
                        EvadeThumbleProb = 15;
                        break;
                    case (int)eActorClass.ACTOR_CLASS_CROSSBOW_ANGEL: // 크로스보우
                    case (int)eActorClass.ACTOR_CLASS_SPEAR_ASSASIN: // 스피어
                        AttackThumbleProb = 10;
                        EvadeThumbleProb = 50;
                        break;
                }
            }

            // Every entry cancels mixed actions, forces Stand and clears the look target before
            // any choice is made.
            _actor.Action.ResetMixedAction(true);
			_actor.CmdStop("Stand", 0, 2.0f, 0.0f, true);
			_actor.CmdLook(null);  // 일단 스킬 시전 시 타겟을 풀고 시작한다...

            // Releases a default attack that may still be held from an earlier state.
            _actor.pushVirtualButton = false;

            elapsedTime_LostTarget = 0.0f;

            moveCooltime = 0.0f;
            bossSkillCoolTime = BOSS_SKILL_COOL_TIME;
        }

        /// <summary>
        /// Clears the held button so the default attack does not keep firing after the state is
        /// left.
        /// </summary>
        public override void OnExit()
        {
             _actor.pushVirtualButton = false;
        }

        /// <summary>
        /// The checks run in order: death, a skill in progress, a user override, target validity,
        /// then the combat choice; each exit returns at once.
        /// </summary>
        public override void OnUpdate()
		{
			if (_actor.State.IsDie())
			{
				Fsm.Event("MAIN");
				return;
			}
      
            // No new action is chosen while a skill plays, and facing is only refreshed when the
            // target is farther than a squared distance of 10 (about 3.16 units).
            if (_actor.SkillUser.IsUsingSkill())
			{
                if (_aiReceiver.target != null)
                {
                    if ((_actor.trans.position - _aiReceiver.target.HitPosition).sqrMagnitude > 10.0f)
                    {
                        _actor.CmdLook(_aiReceiver.target);
                    }
                }
				else
				{
					elapsedTime_LostTarget += Time.deltaTime;
					if( elapsedTime_LostTarget > 0.5f )
					{
						// GetNearTarget may return null, which keeps this retry loop running every
						// 0.5 s.
						_aiReceiver.target = GetNearTarget(10.0f);
						elapsedTime_LostTarget = 0.0f;
					}
				}
				return;
			}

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
                    // The actor is turned to face the negated stick direction before control is
                    // handed back.
                    _actor.CmdLook(- MathEx.Vec3toVec2(press).normalized, false);
                    _aiReceiver.target = null;
                    Fsm.Event("USER_CONTROL");
                    return;
                }
    		}
            }

			if (_aiReceiver.target == null || _aiReceiver.target.State.IsDie())
			{
				Fsm.Event("MAIN");
				return;
			}

			// Distance is measured to the target's surface: centres 5 apart with a radius of 1.5
			// give a targetDist of 3.5.
			Vector3 targetVecBack = _aiReceiver.target.HitPosition - _actor.trans.position;
			float targetDist = Mathf.Sqrt(targetVecBack.sqrMagnitude);
			targetDist -= _aiReceiver.target.GetOctreeSphere().fRadius; //타겟으로부터 거리 = 센터거리 - 타겟 반지름
			_actor.CmdLook(_aiReceiver.target);
			float availableDist = abailableAttackDist;

			// The dodge below needs an edge distance under 0.6 and a roll against
			// EvadeThumbleProb. The tackle needs the target out of default range, a hit on the
			// actor within the last second, and a roll against AttackThumbleProb.
			if (moveCooltime > 0.0f)
			{
				moveCooltime -= Time.deltaTime;
			}

			{
				// 닷지 ( 랜덤 처리 )
				if (targetDist < 0.6f && CastThumble(EvadeThumbleProb))
					return;

				// 태클 ( 캐릭터 마다 랜덤처리 ) 
				if (targetDist > availableDist && (Time.time - _actor.lastHitTime < 1.0f) && CastThumble(AttackThumbleProb))
					return;

                // Slot skills are not tried while the default attack is held, so a held attack is
                // only interrupted when the button is released.
                bool res = _actor.pushVirtualButton == false ? UpdateSkill(targetDist) : false;

				// The default attack is held only when no slot skill was cast and the target is
				// within the default skill's range.
				if (res == false && targetDist <= availableDist)    // SP즉 기본 스킬만 쓸 수 있는 경우에만 자동으로 눌려줌....
				{
                    // The boss timer only applies to the local actor with MP above 30 facing a
                    // DnMonsterActor. At 60 fps the button is held for about 180 updates, then
                    // released for one.
                    if (_aiReceiver.target != null && DnActor.s_LocalActor == _actor && _actor.State.MP > 30.0f) // SP 또는 30.. -_-;
                    {
                        DnMonsterActor monster = _aiReceiver.target as DnMonsterActor;
                        if (monster != null)
                        {
                            if (bossSkillCoolTime > 0.0f)
                            {
                                bossSkillCoolTime -= Time.deltaTime;
                            }

                            if (bossSkillCoolTime <= 0.0f)
                            {
                                bossSkillCoolTime = BOSS_SKILL_COOL_TIME;
                                _actor.pushVirtualButton = false;
                                return;
                            }
                        }
                    }

                    _actor.pushVirtualButton = true;
				}
				else
				{
					// Out of range, or a slot skill was just cast: the held button is released so
					// the skill takes priority.
					_actor.pushVirtualButton = false;   //스킬 이용 우선 처리 

						// Move로만 타겟에 다가가기에는 조건이 부족한 경우
						// 거리가 멀거나 또는 근처에는 있지만 스킬을 사용 못하는등의 이유로 멈춰있다면 다시 움직임
						if (moveCooltime <= 0.0f)
						{
							// The local actor may switch to a nearer monster, passing the current
							// squared distance to its target as the search value.
							if ((DnActor.s_LocalActor == _actor))
							{
								float distPos = (DnActor.s_LocalActor.trans.position - _aiReceiver.target.trans.position).sqrMagnitude;
								DnMonsterActor localTarget = _aiReceiver.GetNearTarget(distPos, true) as DnMonsterActor;
								if (localTarget != null && _aiReceiver.target != localTarget)
								{
									_aiReceiver.target = localTarget;
								}
							}

                            // Issued again on every update that reaches here while moveCooltime is
                            // not positive.
                            MoveNearPosition(availableDist);
						}
				}
			}
        }

		/// <summary>
		/// Moves to a point past the target by dist along the actor-to-target line: actor at
		/// (0,0,0), target at (4,0,0) and dist 2 give (6,0,0). Nothing happens when the actor is
		/// not Movable.
		/// </summary>
		void MoveNearPosition(float dist)
		{
			if (_actor.State.Movable == true)
			{
				Vector3 targetPos = _aiReceiver.target.HitPosition;
				Vector3 targetVec = (_aiReceiver.target.HitPosition - _actor.trans.position).normalized;
				targetPos += targetVec * dist;

				_actor.CmdMove(targetPos, "Walk", 0, 2.0f);
			}
		}

        /// <summary>
        /// Returns true only when a slot skill was cast. The local actor also needs AutoSkill on
        /// and the VIP AutoSkillEnable set to 1. Nothing is tried while the actor is in the Hit
        /// state.
        /// </summary>
        bool UpdateSkill(float targetDist)
        {
            if(_actor == DnActor.s_LocalActor)
            {
                if(false == DnActor.s_LocalActor.AutoSkill || 1 != Task<VipSystemTask>.Instance.AutoSkillEnable)
                    return false;
            }
          
            if (_actor.State.IsState(DnActorState.ActorState.Hit) == false)
            {
                ListResultSkillSlot.Clear();

                for (int index = (int)eSkillSlot.SLOT_SKILL1; index <= (int)eSkillSlot.SLOT_SKILL3; ++index)
                {
                    DnSkillSlot slot = _actor.SkillUser.GetSlot(index);
                    DnSkill skill = slot.GetSkill(false, _actor.State.MP);
                    if (skill == null) continue;

                    if (skill.GetAICoolTime() > 0.0f) continue;
                    if (skill.GetCoolTimePercent() > 0.0f) continue;

                    // Skips the class's evade special skill, whose ID is actorType * 1000 plus the
                    // evade ID; evasion is left to CastThumble.
                    if (skill.ID == (int)_actor.State.actorType * 1000 + (int)eActorSpecialSkill.SPECIAL_SKILL_ID_EVADE)
                    {
                        continue;
                    }
 
                    // Skills with no AI range (0 or less) are treated as melee and only qualify
                    // within 1 unit of edge distance.
                    if (skill.AIUseDistance <= 0.0f)
                    {
                        if (targetDist > 1.0f) continue;
                    }
                    else if (targetDist > skill.AIUseDistance)
                    {
                        continue;
                    }

                    ListResultSkillSlot.Add(index);
                }

                if (ListResultSkillSlot.Count > 0)
                {
                    // The int overload of Random.Range excludes the upper bound, so the index
                    // always falls in [0, Count).
                    int index = (int)UnityEngine.Random.Range(0, ListResultSkillSlot.Count); 
                    int resultSlotIndex = ListResultSkillSlot[index];
                    DnSkillSlot resultSlot = _actor.SkillUser.GetSlot(resultSlotIndex);

                    // Movement is stopped before the cast; a failed cast returns false, letting
                    // OnUpdate fall back to the default attack or a move.
                    _actor.Movement.ResetMove();

                    _actor.Action.ResetMixedAction(true);
                    _actor.CmdStop("Stand", 0, 2.0f, 0.0f, true);

                    if (!resultSlot.Cast()) {
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Casts the tribute slot skill when it is off both cooldowns and the roll is below
        /// nRandom; the cast's own result is not checked. A failed roll calls ResetAICoolTime on
        /// the skill, and GetAICoolTime gates the next attempt.
        /// </summary>
        bool CastThumble(int nRandom)
		{
			DnSkillSlot tributeSkillSlot = _actor.SkillUser.GetSlot((int)eSkillSlot.SLOT_TRIBUTE);
			DnSkill skill = tributeSkillSlot.GetSkill(false, _actor.State.MP);

			if (skill != null)
			{
				if (skill.GetAICoolTime() > 0.0f)
					return false;

				if (skill.GetCoolTimePercent() > 0.0f)
					return false;

				if (UnityEngine.Random.Range(0, 100) < nRandom)
				{
					_actor.Movement.ResetMove();
					_actor.Action.ResetMixedAction(true);
					_actor.CmdStop("Stand", 0, 2.0f, 0.0f, true);

					tributeSkillSlot.Cast();

					return true;
				}
				else
				{
					skill.ResetAICoolTime();
				}
			}

			return false;
		}

        /// <summary>
        /// Scans within dist and keeps live actors of other teams, excluding this actor. It returns
        /// the one whose HitPosition is nearest by squared distance; on a tie the later one wins.
        /// It returns null when none qualify.
        /// </summary>
        DnActor GetNearTarget(float dist)
        {
            List<DnActor> listDn = new List<DnActor>();

            List<DnActor> listActor = DnActor.ScanActor(_actor.trans.position, dist, false);
            foreach (DnActor actor in listActor)
            {
                if (actor == null)
                    continue;

                if (actor == _actor)
                    continue;

                if (_actor.State.Team == actor.State.Team)
                    continue;

                if (actor.State.IsDie())
                    continue;

                listDn.Add((DnActor)actor);
            }

            DnActor targetActor = null;

            if (listDn.Count > 0)
            {
                float minDist = System.Single.MaxValue;
                
                foreach (DnActor dnActor in listDn)
                {
                    Vector3 vecObj = dnActor.HitPosition - _actor.trans.position;
                    float tempDist = vecObj.sqrMagnitude;

                    if (tempDist > minDist)
                        continue;

                    minDist = tempDist;
                    targetActor = dnActor;
                }
            }

            return targetActor;
        }

        /// <summary>
        /// Acts only when the local actor is more than 10 units away, trying up to 10 random points
        /// within plus or minus 3 on x and z around it. Points with a non-zero height attribute are
        /// rejected. The height comes from a 20-unit downward ray from y 10 against the background
        /// layer, or else from the height map. On success it drops the target, fires "MAIN" and
        /// returns true; otherwise it returns false.
        /// </summary>
        bool ProcessWarpToLocalPlayerActor()
        {
            float actorDist = (DnActor.s_LocalActor.trans.position - _actor.trans.position).sqrMagnitude;
            if (actorDist > 10 * 10)
            {
				                Vector3 randomWarpPos;
                for (int i = 0; i < 10; ++i)
                {
                    randomWarpPos = DnActor.s_LocalActor.trans.position;
                    randomWarpPos.x += UnityEngine.Random.Range(-3.0f, 3.0f);
                    randomWarpPos.z += UnityEngine.Random.Range(-3.0f, 3.0f);

                    if (null != DnHeightDivision.Instance && 0 != DnHeightDivision.Instance.GetAttribute(randomWarpPos))
                    {
                        continue;
                    }
                    
                    randomWarpPos.y = 10.0f;

                    Ray r = new Ray(randomWarpPos, Vector3.down);
                    RaycastHit hit;
                    if (Physics.Raycast(r, out hit, 20, 1 << LayerMask.NameToLayer("background")))
                    {
                        randomWarpPos.y = hit.point.y + 0.1f;
                    }
                    else
                    {
                        randomWarpPos.y = DnHeightDivision.Instance.GetHeight(randomWarpPos.x , randomWarpPos.z) + 0.1f;
                    }

                    _actor.trans.position = randomWarpPos;

                    if (_aiReceiver.target)
                    {
                        _aiReceiver.target.targetedList.Remove(_actor);
                        _aiReceiver.target = null;
                    }

                    // 멈춰 있지 않은 다른 상태에서도 이렇게 상태를 리셋시킬 순 없다..
                    if (_actor.State.IsState(DnActorState.ActorState.Stay) == false)
                    {
                        _actor.Action.ResetMixedAction(true);
                        _actor.CmdStop("Stand", 0, 2.0f, 0.0f, true);
                    }

                    Fsm.Event("MAIN");
                    return true;
                }
            }

            return false;
        }
    }
}
