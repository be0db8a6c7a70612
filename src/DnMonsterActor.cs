using UnityEngine;

/// <summary>
/// A monster: a DnActor with the state of its "monster" row (DnMonsterState) and an AI, made by
/// DnActor.CreateMonsterActor.
///
/// While its AI runs (MAAiReceiver), the monster looks for the nearest foe within the search
/// distance of its AI row (THmonsterai, the monster row's _AI_Table_ID) every search cycle, uses a
/// ready skill that reaches it (the chance is the row's _SkillProb), and else walks up to it; with
/// the row's _IgnoreHit a hit does not stop its skill. When
/// it falls, the run counts it (DungeonTask, the missions), it gives the experience and drops the
/// gold of its level (the "monsterlevel" row) and its orbs, and it leaves the world after its death.
/// A hit from the player's side shows a boss or named monster's gauge (HUD_BossMonsterGaugeUI).
/// </summary>
public class DnMonsterActor : DnActor
{
	// Seconds a fallen monster lies before it leaves the world.
	const float DEAD_HIDE_TIME = 2f;
	// Where its drops fall around it.
	const float DROP_RANGE = 1f;

	float m_fThinkTime;
	bool m_bDead;

	public MAAiReceiver aiReceiver
	{
		get { return GetComponent<MAAiReceiver>(); }
	}

	THmonsterai AITable
	{
		get
		{
			THmonster kMonster = State != null ? Singleton<DnTableMng>.Instance.GetItem<THmonster>( State.ClassID, false ) : null;
			return kMonster != null ? Singleton<DnTableMng>.Instance.GetItem<THmonsterai>( kMonster._AI_Table_ID, false ) : null;
		}
	}

	protected virtual void Update()
	{
		if( State == null || State.IsDie() || aiReceiver == null || !aiReceiver.IsActiveAI )
			return;
		if( SkillUser.IsPlayingSkillAction() || State.IsState( DnActorState.ActorState.Hit ) )
			return;

		m_fThinkTime -= Time.deltaTime;
		if( m_fThinkTime > 0f )
			return;

		THmonsterai kAI = AITable;
		m_fThinkTime = kAI != null && kAI._Search_CycleTime > 0f ? kAI._Search_CycleTime : 0.5f;
		MAAiComponent ai = GetComponent<MAAiComponent>();
		DnActor target = ai.GetNearTarget( kAI != null ? kAI._Search_Distance : 5f, true );
		if( target == null )
		{
			if( State.IsState( DnActorState.ActorState.Move ) )
				CmdStop( DEFAULT_ACTION, 0, 2f, 0f, true );
			return;
		}

		float fDistance = ( target.HitPosition - trans.position ).magnitude - target.GetOctreeSphere().fRadius;
		float fReach = float.MaxValue;
		foreach( DnSkill kSkill in SkillUser.GetSkillList() )
		{
			if( kSkill == null )
				continue;
			fReach = Mathf.Min( fReach, kSkill.AIUseDistance );
			if( kSkill.GetCoolTimePercent() > 0f || fDistance > kSkill.AIUseDistance )
				continue;
			if( kAI != null && Random.Range( 0, 100 ) >= kAI._SkillProb )
				continue;
			CmdLook( target );
			if( SkillUser.UseSkill( kSkill ) )
				return;
		}

		// Up to the nearest reach of its skills.
		if( fReach == float.MaxValue || fDistance <= fReach )
			return;
		Vector3 vTo = target.trans.position - trans.position;
		vTo.y = 0f;
		CmdLook( target );
		CmdMove( target.trans.position - vTo.normalized * fReach * 0.8f, kAI != null && !string.IsNullOrEmpty( kAI._Walk_ActionName ) ? kAI._Walk_ActionName : "Walk", 0, 2f );
	}

	public override bool OnDamage( MGHitObject.HitResult hitResult, bool bCheckTeam, int nHitIndex )
	{
		if( !base.OnDamage( hitResult, bCheckTeam, nHitIndex ) )
			return false;

		// A hit of the player's side shows the gauge of a boss or named monster.
		DnMonsterState.Grade eGrade = ( (DnMonsterState)State ).grade;
		bool bNamed = eGrade == DnMonsterState.Grade.Unique || (int)eGrade % 2 == 1;
		if( bNamed && hitResult.Attacker != null && DnActor.s_LocalActor != null && hitResult.Attacker.State.Team == DnActor.s_LocalActor.State.Team && HUD_BossMonsterGaugeUI.Instance != null )
			HUD_BossMonsterGaugeUI.Instance.AttachActor( this );

		if( State.IsDie() && !m_bDead )
		{
			m_bDead = true;
			OnDie();
		}
		return true;
	}

	// A monster whose AI row ignores hits is not stopped by them while it uses a skill.
	protected override bool IsSuperArmor()
	{
		THmonsterai kAI = AITable;
		return kAI != null && kAI._IgnoreHit != 0 && SkillUser.IsPlayingSkillAction();
	}

	void OnDie()
	{
		THmonster kMonster = Singleton<DnTableMng>.Instance.GetItem<THmonster>( State.ClassID, false );
		THmonsterlevel kLevel = Singleton<DnTableMng>.Instance.GetItem<THmonsterlevel>( State.Level, false );
		if( Task<DungeonTask>.IsValid() )
		{
			Task<DungeonTask>.Instance.AddMonsterKill( State.ClassID );
			if( kMonster != null && kLevel != null && kMonster._BattleEXPYN != 0 )
				Task<DungeonTask>.Instance.DungeonTakeEXP += kLevel._Experience;
		}
		if( Task<MissionTask>.IsValid() )
			Task<MissionTask>.Instance.AddMissionValue( DnMission.TARGET_MONSTER_KILL, State.ClassID, 1 );

		if( kMonster != null && kLevel != null && kMonster._GoldYN != 0 )
			Drop<DnDropItem>( "Gold" ).gold = kLevel._GoldDrop;
		for( int i = 0; kMonster != null && i < kMonster._HPOrbDropCount; ++i )
			Drop<DnOrb>( "Orb" );

		Invoke( "Hide", DEAD_HIDE_TIME );
	}

	// A drop on the ground around the monster.
	T Drop<T>( string szName ) where T : MonoBehaviour
	{
		GameObject go = new GameObject( szName );
		go.transform.position = trans.position + new Vector3( Random.Range( -DROP_RANGE, DROP_RANGE ), 0f, Random.Range( -DROP_RANGE, DROP_RANGE ) );
		return go.AddComponent<T>();
	}

	void Hide()
	{
		gameObject.SetActive( false );
	}
}
