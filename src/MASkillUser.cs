using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skills of an actor: those it has learnt, at their levels, and its slots (0 the default
/// attack, 1 the tumble, 2 to 4 the skills). A player starts with the skills of its class's
/// "basicskill" rows, a monster with those of its "monster" row. Using a skill pays its mana,
/// starts its cool time and plays its action; the actor uses a skill while that action plays.
/// </summary>
public class MASkillUser : MonoBehaviour
{
	// The default attacks of one group: the chain that the attack button plays.
	public class DefaultSkillSet
	{
		public int GroupID;
		public List<DnSkill> listSkill = new List<DnSkill>();
	}

	public const int SLOT_COUNT = 5;

	private DnActor m_kActorCache;
	private List<DnSkill> m_listSkill = new List<DnSkill>();
	private DnSkillSlot[] m_kSlot = new DnSkillSlot[SLOT_COUNT];
	private DnSkill m_kUsingSkill;

	// The actor is added after this component, so it is looked up when first needed.
	private DnActor m_kActor
	{
		get
		{
			if( m_kActorCache == null )
				m_kActorCache = GetComponent<DnActor>();
			return m_kActorCache;
		}
	}

	void Awake()
	{
		for( int i = 0; i < m_kSlot.Length; ++i )
			m_kSlot[i] = new DnSkillSlot( this );
	}

	// Learns the starting skills (once).
	public void Initialize()
	{
		if( m_listSkill.Count > 0 || m_kActor == null || m_kActor.State == null )
			return;

		if( m_kActor is DnMonsterActor )
		{
			THmonster kMonster = Singleton<DnTableMng>.Instance.GetItem<THmonster>( m_kActor.State.ClassID, false );
			if( kMonster == null )
				return;
			int[] ids = { kMonster._Skill1_ID, kMonster._Skill2_ID, kMonster._Skill3_ID, kMonster._Skill4_ID, kMonster._Skill5_ID, kMonster._Skill6_ID, kMonster._Skill7_ID, kMonster._Skill8_ID, kMonster._Skill9_ID, kMonster._Skill10_ID };
			int[] levels = { kMonster._Skill1_Level, kMonster._Skill2_Level, kMonster._Skill3_Level, kMonster._Skill4_Level, kMonster._Skill5_Level, kMonster._Skill6_Level, kMonster._Skill7_Level, kMonster._Skill8_Level, kMonster._Skill9_Level, kMonster._Skill10_Level };
			for( int i = 0; i < ids.Length; ++i )
			{
				if( ids[i] != 0 )
					Learn( ids[i], Mathf.Max( levels[i], 1 ) );
			}
			return;
		}

		List<ITableHeader> list = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "basicskill", "_ClassID", m_kActor.State.ClassID, false, false );
		if( list == null )
			return;
		foreach( ITableHeader row in list )
		{
			THbasicskill kBasic = row as THbasicskill;
			if( kBasic == null || kBasic._SkillID == 0 )
				continue;
			Learn( kBasic._SkillID, Mathf.Max( kBasic._SkillLevel, 1 ) );
			if( kBasic._SlotIndex >= 0 && kBasic._SlotIndex < m_kSlot.Length )
				AttachSkill( kBasic._SkillID, kBasic._SlotIndex );
		}
	}

	private DnSkill Learn( int nSkillID, int nLevel )
	{
		DnSkill kSkill = DnSkill.Create( nSkillID, nLevel, m_kActor.UniqueID );
		kSkill.transform.parent = transform;
		m_listSkill.Add( kSkill );
		return kSkill;
	}

	// The skill as the server keeps it: learnt at its level, and in its slot when it has one.
	public void SetSkill( DnSkillNet kNet )
	{
		DnSkill kSkill = GetSkill( kNet.m_nSkillID, true );
		if( kSkill == null )
			Learn( kNet.m_nSkillID, kNet.m_nLevel );
		else
			kSkill.SetLevel( kNet.m_nLevel );
		if( kNet.m_nSlotIndex >= 0 )
			AttachSkill( kNet.m_nSkillID, kNet.m_nSlotIndex );
	}

	// Puts a learnt skill in the slot; it leaves the slot it was in.
	public bool AttachSkill( int nSkillID, int nSlotIndex )
	{
		DnSkill kSkill = GetSkill( nSkillID, true );
		if( kSkill == null || nSlotIndex < 0 || nSlotIndex >= m_kSlot.Length )
			return false;
		int nOldIndex = GetSlotIndex( nSkillID );
		if( nOldIndex >= 0 )
			m_kSlot[nOldIndex].SetSkill( null );
		m_kSlot[nSlotIndex].SetSkill( kSkill );
		return true;
	}

	// The learnt skill of the table ID (bIncludeDefault: the default attacks too).
	public DnSkill GetSkill( int nSkillID, bool bIncludeDefault )
	{
		foreach( DnSkill kSkill in m_listSkill )
		{
			if( kSkill == null || kSkill.ID != nSkillID )
				continue;
			if( !bIncludeDefault && (DnSkill.Type)kSkill.type == DnSkill.Type.Default )
				continue;
			return kSkill;
		}
		return null;
	}

	public List<DnSkill> GetSkillList()
	{
		return m_listSkill;
	}

	// The default attack: the skill of slot 0.
	public DnSkill GetDefaultSkill()
	{
		return GetSlotSkill( 0 );
	}

	// The default attacks that the actor has learnt, by group.
	public List<DefaultSkillSet> GetDefaultSkillList()
	{
		List<DefaultSkillSet> list = new List<DefaultSkillSet>();
		foreach( DnSkill kSkill in m_listSkill )
		{
			if( kSkill == null || (DnSkill.Type)kSkill.type != DnSkill.Type.Default )
				continue;
			DefaultSkillSet kSet = list.Find( set => set.GroupID == kSkill.GroupID );
			if( kSet == null )
			{
				kSet = new DefaultSkillSet();
				kSet.GroupID = kSkill.GroupID;
				list.Add( kSet );
			}
			kSet.listSkill.Add( kSkill );
		}
		return list;
	}

	public DnSkillSlot GetSlot( int nSlotIndex )
	{
		if( nSlotIndex < 0 || nSlotIndex >= m_kSlot.Length )
			return null;
		return m_kSlot[nSlotIndex];
	}

	public DnSkill GetSlotSkill( int nSlotIndex )
	{
		DnSkillSlot kSlot = GetSlot( nSlotIndex );
		return kSlot != null ? kSlot.GetSkill( true, 0f ) : null;
	}

	// The slot the skill is in; -1 when it is in none.
	public int GetSlotIndex( int nSkillID )
	{
		for( int i = 0; i < m_kSlot.Length; ++i )
		{
			DnSkill kSkill = m_kSlot[i].GetSkill( true, 0f );
			if( kSkill != null && kSkill.ID == nSkillID )
				return i;
		}
		return -1;
	}

	// Whether a skill's action plays on the actor; the default attack, which the AI presses again
	// and again, does not count.
	public bool IsUsingSkill()
	{
		if( m_kUsingSkill == null || m_kActor == null || m_kActor.Action == null )
			return false;
		DnSkill.Type eType = (DnSkill.Type)m_kUsingSkill.type;
		if( eType == DnSkill.Type.Default || eType == DnSkill.Type.Default_NoMana )
			return false;
		string szAction = m_kActor.Action.GetQueueAction();
		if( szAction == m_kUsingSkill.GetActionName() )
			return true;
		m_kUsingSkill = null;
		return false;
	}

	// The skill's action has done what it does (its Skill signal's end): the actor may act again.
	public void EndSkill()
	{
		m_kUsingSkill = null;
	}

	// Whether the action of a skill (the default attack too) plays or waits to play on the actor.
	public bool IsPlayingSkillAction()
	{
		if( m_kUsingSkill == null || m_kActor == null || m_kActor.Action == null )
			return false;
		return m_kActor.Action.GetQueueAction() == m_kUsingSkill.GetActionName();
	}

	// Uses the skill when it is ready and the mana pays for it; the actor stops where it stands.
	public bool UseSkill( DnSkill kSkill )
	{
		if( kSkill == null || m_kActor == null || m_kActor.State == null || m_kActor.State.IsDie() )
			return false;
		if( !kSkill.IsReady() || kSkill.MP > m_kActor.State.MP || IsUsingSkill() || IsPlayingSkillAction() )
			return false;

		m_kActor.State.MP -= kSkill.MP;
		kSkill.StartCoolTime();
		if( m_kActor.Movement != null )
			m_kActor.Movement.ResetMove();
		if( !string.IsNullOrEmpty( kSkill.GetActionName() ) )
		{
			m_kUsingSkill = kSkill;
			m_kActor.Action.SetActionQueue( kSkill.GetActionName(), 0, 2f, 0f );
		}
		return true;
	}
}
