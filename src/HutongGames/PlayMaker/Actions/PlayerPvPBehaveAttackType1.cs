/*
 * Runs a PvP combat AI for a player character: each frame it faces the target, decides whether to
 * tumble, close in or strafe, and then either casts a skill or holds the virtual attack button.
 * OnEnter caches the actor, attack range and tumble chances once, then stops the actor; OnUpdate
 * makes the per-frame decisions. CastThumble, UpdateSkill and the two movement helpers share
 * moveCooltime and m_LookDelay, which pace how often move and look commands are issued. The target
 * comes from the AI component and is only read here, never chosen.
 */
using System;
using System.Collections.Generic;
using Behave.Runtime;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ProjectM")]
	/// <summary>
	/// Pvp에서 탱커류가 사용하는 행위(클래스별로 다를 수 있으니까 상황보고 수정)
	/// </summary>
	public class PlayerPvPBehaveAttackType1 : FsmStateAction
	{
        /// <summary>
        /// Reused buffer of eligible skill slot numbers, cleared at the start of each UpdateSkill
        /// pass.
        /// </summary>
        List<int>               ListResultSkillSlot = new List<int>();

        protected DnPlayerActor      _actor;
		protected MAAiComponent _aiReceiver = null;
        
        /// <summary>
        /// Reach for basic attacks, taken from slot 0's AIUseDistance. It stays 0 if slot 0 is
        /// empty.
        /// </summary>
        protected float abailableAttackDist = 0.0f;

        /// <summary>
        /// Set to the default skill entry sharing slot 0's GroupID, or null if none matches.
        /// </summary>
        protected MASkillUser.DefaultSkillSet defaultSkillSet = null;
        
        /// <summary>
        /// Percent chances passed to CastThumble. The attack chance is used when the target is out
        /// of range and the actor was hit recently; the evade chance is used when the target is
        /// within 0.6 units. Class IDs outside 1 to 4 keep 0, so such actors never tumble.
        /// </summary>
        private int AttackThumbleProb = 0;
        private int EvadeThumbleProb = 0;

	    public override void OnEnter()
		{
			if( _actor == null )
			{
				_actor = Owner.transform.parent.GetComponent<DnPlayerActor>();
                var pThePlayerAI = _actor.AITableData;
                if (pThePlayerAI == null)
                {
                    // Clearing _actor makes the next OnEnter retry the setup. Meanwhile
                    // _aiReceiver stays null, so OnUpdate does nothing.
                    _actor = null;
                    return;
                }

				_aiReceiver = _actor.GetComponent<MAAiComponent>();

                DnSkill actorSkill = _actor.SkillUser.GetSlotSkill(0);
                if( actorSkill != null )
                {
                    defaultSkillSet = _actor.SkillUser.GetDefaultSkillList().Find( delegate(MASkillUser.DefaultSkillSet p)
                    {
                        return p.GroupID == actorSkill.GroupID;
                    }
                    );

                    abailableAttackDist = actorSkill.AIUseDistance;
                }

                // Slots 1 to 4 start with the PvP opening cooldown, except the skill whose ID is
                // actorType*1000+201 (for example 2201 for actor type 2).
                for (int i = 0; i < 4; ++i)
                {
                    DnSkill skill = _actor.SkillUser.GetSlotSkill(i + 1);
                    if (skill == null)
                        continue;

                    if (skill.ID == (int)_actor.State.actorType * 1000 + 201)       // 스턴의 경우 제외
                        continue;

                    skill.mAICoolTime = GameModifire.PVP_SKILL_START_COOLTIME;
                }
                
                // A random initial move delay of 0 to 2 seconds, so actors that enter together do
                // not all move on the same frame.
                moveCooltime = UnityEngine.Random.Range(0, 2f);

                switch(_actor.State.ClassID)
                {
                case 1:     // 플레인
                case 3:     // 엘레멘탈
                    AttackThumbleProb = 50;
                    EvadeThumbleProb = 15;
                    break;
                case 2:     // 다크나이트
                case 4:     // 머스킷
                    AttackThumbleProb = 10;
                    EvadeThumbleProb = 50;
                    break;
                }
            }

			if(_actor.State.IsDie() == false)
            {
                _actor.Action.ResetMixedAction(true);
                _actor.CmdStop("Stand", 0, 2, 0, true);
            }

            // Every entry starts with the virtual attack button released.
            _actor.pushVirtualButton = false;
		}

		public override void OnUpdate()
		{
			if( _aiReceiver == null )
				return;

			// While a skill runs, nothing else is decided. The actor is only turned toward a
			// target more than about 3.16 units away (squared distance over 10).
			if( _actor.SkillUser.IsUsingSkill() )
			{
				// 스킬을 사용하고 있다면 강제적으로 쳐다보게 한다.
				if( _aiReceiver.target != null )
				{
					// 스킬 중에 멀어질 경우에는 강제적으로 바라보게
					if( (_actor.trans.position - _aiReceiver.target.trans.position).sqrMagnitude > 10.0f )
						_actor.CmdLook(_aiReceiver.target);
				}
				return;
			}

            if (_actor.State.IsDie())
            {
                _actor.pushVirtualButton = false;
                return;
            }

            // With no living target, the button is released and the actor is stopped unless it is
            // already in Stay.
            if (_aiReceiver.target == null || _aiReceiver.target.State.IsDie())
            {
                if (_actor.pushVirtualButton == true)
                    _actor.pushVirtualButton = false;

                if (_actor.State.IsState(DnActorState.ActorState.Stay) == false)
                {
                    _actor.Action.ResetMixedAction(true);
                    _actor.Movement.ResetLook();
                    _actor.CmdStop("Stand", 0, 2, 0, true);
                }
                return;
            }
            
            // LookAt .. 상황에 따라 조절 필요할 수 있음
            if( m_LookDelay < 0f )
                _actor.CmdLook(_aiReceiver.target);
            else
                m_LookDelay -= Time.deltaTime;

            Vector3 targetDir = (_aiReceiver.target.trans.position - _actor.trans.position);
            Vector3 targetDirNormal = targetDir.normalized;
            // Distance to the target's surface rather than its center. For example, a 5-unit gap
            // to a target with radius 0.5 gives 4.5.
            float targetDist = Mathf.Sqrt(targetDir.sqrMagnitude) - (_aiReceiver.target.GetOctreeSphere().fRadius);

            if (moveCooltime > 0f)
                moveCooltime -= Time.deltaTime;

            float abailableDist = abailableAttackDist;


            // A target closer than 0.6 units may trigger an evasive tumble, which ends this frame.
            if ( targetDist < 0.6f && CastThumble(EvadeThumbleProb) )
                return;

            if (targetDist > abailableDist)
            {
                // Out of range, the actor only reacts here if it was hit within the last second:
                // first it may try an attack tumble, otherwise it closes in.
                if (UnityEngine.Time.time - _actor.lastHitTime < 1.0f)
                {
                    if (CastThumble(AttackThumbleProb))
                        return;

                    MoveNearPosition(abailableDist);
                }
            }
            else
            {
                // 멀면 가깝게, 가까우면 (랜덤 이동)
                if( moveCooltime <= 0f && _actor.State.Movable )
                {
                    // The ratio is in ten-thousandths and is converted to a percent; for example,
                    // 3000 gives 30, a 30 percent chance to strafe.
                    bool move = MoveNearRandomPosition((int)(GameModifire.PVP_NONE_RANGE_MOVE_RANDOM_RATIO / 10000f * 100f), targetDirNormal);
                    // If no strafe was rolled and the actor is standing, it closes in instead.
                    if (move == false && _actor.State.IsState(DnActorState.ActorState.Stay))
                    {
                        MoveNearPosition(abailableDist);
                    }
                }
            }
            
            // Holding the virtual button is the fallback when no skill was cast and the target is
            // in range. Otherwise the button is released and the actor closes in once moveCooltime
            // allows.
            bool isSkill = UpdateSkill(targetDist);
            if ( isSkill == false && targetDist <= abailableDist )
            {
                _actor.pushVirtualButton = true;
            }
            else
            {
                _actor.pushVirtualButton = false;

                if( moveCooltime <= 0f )
                {
                    // 스킬이 안나가고 있으면 이때는 가깝게 가자
                    MoveNearPosition(abailableDist);
                }
            }
        }

        /// <summary>
        /// Rolls nRandom percent, since Random.Range(0, 100) yields 0 to 99. On success, the
        /// direction away from the target is turned 90 to 150 degrees one way or the other about
        /// the vertical axis, scaled to 1 to 10 units, and walked. moveCooltime becomes the walk's
        /// travel time; for example, 6 units at speed 3 gives 2 seconds.
        /// </summary>
        private bool MoveNearRandomPosition( int nRandom, Vector3 targetDirNormal)
        {
            // 랜덤이동
            if( UnityEngine.Random.Range(0, 100) < nRandom)
            {
                Vector3 offset;

                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    offset = MathEx.TransformNormal(-targetDirNormal,
                        Matrix4x4.TRS(Vector3.zero,
                        Quaternion.Euler(0, UnityEngine.Random.Range(90.0f, 150.0f), 0), Vector3.one));
                }
                else
                {
                    offset = MathEx.TransformNormal(-targetDirNormal,
                        Matrix4x4.TRS(Vector3.zero,
                        Quaternion.Euler(0, UnityEngine.Random.Range(-90.0f, -150.0f), 0), Vector3.one));
                }

                float moveDist = UnityEngine.Random.Range(1f, 10f);

                offset = offset * moveDist;

                _actor.CmdMove(_actor.trans.position + offset, "Walk", 0, 2);
                moveCooltime = moveDist / _actor.State.MoveSpeed;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets a 0.5-second move cooldown even when the actor cannot move. The destination is the
        /// target's position shifted by dist along the actor-to-target direction, then jittered by
        /// up to 1 unit on x and z.
        /// </summary>
        private void MoveNearPosition(float dist)
        {
            moveCooltime = 0.5f;        // 근처에 붙는 중에 너무 찌릿찌릿

            if (_actor.State.Movable)
            {
                Vector3 targetPos = _aiReceiver.target.trans.position;

                // Normalize(타겟거리) * Dist 만큼 떨어진 포인트로 이동
                Vector3 vDirection = (_aiReceiver.target.trans.position - _actor.trans.position).normalized;
                targetPos = targetPos + (vDirection * dist);

                targetPos = targetPos + new Vector3(UnityEngine.Random.Range(-1f, 1f), 0f, UnityEngine.Random.Range(-1f, 1f));

                _actor.CmdMove(targetPos, "Walk", 0, 2);
            }
        }

        /// <summary>
        /// Uses the skill in slot 1 only when its AI cooldown and its global cooldown are both
        /// clear. It returns true only when the tumble is actually cast; a failed roll resets the
        /// skill's AI cooldown instead.
        /// </summary>
        private bool CastThumble(int nRandom)
        {
            var thumbSlt = _actor.SkillUser.GetSlot(1);     // 회피 슬릇
            var thumbSkill = thumbSlt.GetSkill(false, _actor.State.MP);

            if (thumbSkill != null)
            {
                if (thumbSkill.GetAICoolTime() > 0f)
                    return false;

                // 글로벌 쿨타임
                if (thumbSkill.GetCoolTimePercent() > 0f)
                    return false;

                if (UnityEngine.Random.Range(0, 100) < nRandom)
                {
                    _actor.Movement.ResetMove();
                    _actor.Action.ResetMixedAction(true);
                    _actor.CmdStop("Stand", 0, 2, 0, true);

                    thumbSlt.Cast();

                    // 회피기 시전중 서버혼란을 막기 위해 딜레이시간 체크
                    EtActionBase.ActionElement actionInfo = _actor.Action.GetElement("Tumble_Front");
                    // Converts the action length from frames to seconds; for example, 45 frames
                    // hold off looking for 1.5 seconds.
                    m_LookDelay = actionInfo.nLength / 30f;          // fps == 30
                    return true;
                }

                // 사용되지 않으면 바로 돌림
                thumbSkill.ResetAICoolTime();
                return false;
            }

            return false;
        }

        /// <summary>
        /// Does nothing while the actor is in the Hit state. A slot from 2 to 4 qualifies when it
        /// has a usable skill, both cooldowns are clear, the skill is not the excluded ID, and the
        /// target is in reach. In reach means within AIUseDistance, or within 1 unit when that
        /// value is zero or less. One qualifying slot is picked at random and cast after the actor
        /// is stopped.
        /// </summary>
        private bool UpdateSkill(float targetDist)
        {
            if (!_actor.State.IsState(DnActorState.ActorState.Hit))
            {
                ListResultSkillSlot.Clear();

                for (int i = 2; i <= 4; ++i)    // 슬롯 2, 3, 4
                {
                    var slot = _actor.SkillUser.GetSlot(i);
                    DnSkill skill = slot.GetSkill(false, _actor.State.MP);

                    if (skill == null)
                        continue;

                    // AI 쿨타임
                    if (skill.GetAICoolTime() > 0f)
                        continue;

                    // 글로벌 쿨타임
                    if (skill.GetCoolTimePercent() > 0f)
                        continue;

                    if (skill.ID == (int)_actor.State.actorType * 1000 + 201)       // 스턴의 경우 제외
                        continue;

                    if (skill.AIUseDistance <= 0f)
                    {
                        if (targetDist > 1.0f)
                            continue;
                    }
                    else if ( targetDist > skill.AIUseDistance )
                    {
                        continue;
                    }


                    ListResultSkillSlot.Add(i);
                }

                if (ListResultSkillSlot.Count > 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, ListResultSkillSlot.Count);
                    int slotIndex = ListResultSkillSlot[randomIndex];
                    var slt = _actor.SkillUser.GetSlot(slotIndex);

                    _actor.Movement.ResetMove();
                    _actor.Action.ResetMixedAction(true);
                    _actor.CmdStop("Stand", 0, 2, 0, true);

                    slt.Cast();
                    return true;
                }
            }
            return false;
        }

        private float m_LookDelay = 0f;
        private float m_fSkillGlobalCooltime = 0f;

        /// <summary>
        /// Seconds until the next movement order may be issued. It counts down in OnUpdate and is
        /// set by both movement helpers.
        /// </summary>
        private float moveCooltime = 0f;
    }
}
