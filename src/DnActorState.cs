using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state of an actor, a component beside it: who it is (class, level, name, team), its
/// hit points and mana, its fighting values and what its current action makes it do (stay, move,
/// be hit). Players, monsters and NPCs fill it from their tables (DnPlayerState, DnMonsterState,
/// DnNpcState).
/// </summary>
public class DnActorState : MonoBehaviour
{
	// The player classes, by ClassID (LobbyCharInfo: 2 and 4 are the female classes).
	public enum ActorType
	{
		NONE		= 0,
		Warrior		= 1,
		Archer		= 2,
		Cleric		= 3,
		Sorceress	= 4,
	}

	// What the current action makes the actor do (the State of its action element).
	public enum ActorState
	{
		Stay,
		Move,
		Hit,
	}

	public int ClassID;
	public int Level = 1;
	public string Name = string.Empty;
	public int Team;
	public int HP;
	public int MaxHP;
	public int MP;
	public int MaxMP;
	public int Experience;
	public int defence;
	public int critical;
	public float attackActionSpeed = 1f;
	public float moveSpeed = 5f;
	// A share added to the move speed while the AI walks the actor (-0.3 walks 30% slower).
	public float AI_MoveSpeedResistanceRatio;

	// Attack power: a hit does about this much damage.
	protected int m_nAttackPower;
	protected bool m_bDie;

	// The state effects on the actor (buffs and debuffs of skills), each until its time (Time.time).
	public List<DnStateEffect> listStateEffect = new List<DnStateEffect>();
	private Dictionary<DnStateEffect, float> m_dicEffectEnd = new Dictionary<DnStateEffect, float>();

	public virtual ActorType actorType
	{
		get { return ActorType.NONE; }
	}

	public float MoveSpeed
	{
		get { return moveSpeed * ( 1f + AI_MoveSpeedResistanceRatio ); }
	}

	public float RatioHP
	{
		get { return MaxHP > 0 ? Mathf.Clamp01( (float)HP / MaxHP ) : 0f; }
	}

	public bool Movable
	{
		get { return !IsDie() && !IsState( ActorState.Hit ); }
	}

	public bool IsDie()
	{
		return m_bDie;
	}

	public bool IsState( ActorState eState )
	{
		DnActor kActor = GetComponent<DnActor>();
		if( kActor == null || kActor.Action == null )
			return eState == ActorState.Stay;
		return kActor.Action.GetCurrentState() == eState.ToString();
	}

	public int GetMeanDamage()
	{
		return m_nAttackPower;
	}

	// Recomputes the values from the tables (and for a player, from what it wears); hit points and
	// mana keep their share of the new maximum.
	public virtual void UpdateState()
	{
	}

	// Takes over the fighting values of another state: a projectile fights with its shooter's.
	public void SetBaseStateValue( DnActorState kState )
	{
		ClassID = kState.ClassID;
		Level = kState.Level;
		Team = kState.Team;
		defence = kState.defence;
		critical = kState.critical;
		attackActionSpeed = kState.attackActionSpeed;
		m_nAttackPower = kState.m_nAttackPower;
	}

	// Takes nDamage off the hit points; the actor dies at zero. Returns whether it died now.
	public bool AddDamage( int nDamage )
	{
		if( m_bDie )
			return false;
		HP = Mathf.Max( HP - Mathf.Max( nDamage, 0 ), 0 );
		if( HP > 0 )
			return false;
		m_bDie = true;
		return true;
	}

	// Stands up again with full hit points and mana.
	public void Revive()
	{
		m_bDie = false;
		HP = MaxHP;
		MP = MaxMP;
	}

	// A state effect of the result row for fSeconds: its value (atk, def, hp_max) changes by the
	// row's amount until then. The same row again starts its time anew.
	public void AddStateEffect( THstateresult kResult, float fSeconds )
	{
		DnStateEffect kEffect = listStateEffect.Find( e => e.GetProperty() != null && e.GetProperty().state == kResult._Effect && e.iconName == "Buff_" + kResult._StateResultID );
		if( kEffect == null )
		{
			kEffect = new DnStateEffect();
			kEffect.iconName = "Buff_" + kResult._StateResultID;
			DnStateEffectPropertyGroup kGroup = new DnStateEffectPropertyGroup( kEffect.iconName );
			kGroup.PropertyList.Add( DnStateEffect.CreateProperty( kResult, 0, (int)fSeconds ) );
			kGroup.AddPropertyGroup( kEffect );
			listStateEffect.Add( kEffect );
			ApplyStateEffect( kEffect.GetProperty(), 1 );
		}
		m_dicEffectEnd[kEffect] = Time.time + fSeconds;
	}

	private void ApplyStateEffect( DnStateEffect.Property kProperty, int nSign )
	{
		int nValue = (int)kProperty.valueInfo.value1 * nSign;
		switch( kProperty.state )
		{
		case "atk":		m_nAttackPower += nValue;					break;
		case "def":		defence += nValue;							break;
		case "hp_max":	SetMaxValues( MaxHP + nValue, MaxMP );		break;
		}
	}

	protected virtual void Update()
	{
		for( int i = listStateEffect.Count - 1; i >= 0; --i )
		{
			DnStateEffect kEffect = listStateEffect[i];
			if( Time.time < m_dicEffectEnd[kEffect] )
				continue;
			ApplyStateEffect( kEffect.GetProperty(), -1 );
			m_dicEffectEnd.Remove( kEffect );
			listStateEffect.RemoveAt( i );
		}
	}

	// Sets the maximum values and keeps the current ones at the same share of them (full at first).
	protected void SetMaxValues( int nMaxHP, int nMaxMP )
	{
		float fRatioHP = MaxHP > 0 ? (float)HP / MaxHP : 1f;
		float fRatioMP = MaxMP > 0 ? (float)MP / MaxMP : 1f;
		MaxHP = Mathf.Max( nMaxHP, 1 );
		MaxMP = Mathf.Max( nMaxMP, 0 );
		HP = m_bDie ? 0 : Mathf.Max( Mathf.RoundToInt( MaxHP * fRatioHP ), 1 );
		MP = Mathf.RoundToInt( MaxMP * fRatioMP );
	}
}
