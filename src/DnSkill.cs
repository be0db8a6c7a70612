using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A skill that an actor has learnt, at a level: its row of the "skill" table (ID) and of the
/// "skilllevel" table (its level), what it costs (MP), its cool time, the distance at which the AI
/// uses it, and the descriptions of its state results. A skill is an object under its actor; using
/// it plays its action on the actor.
/// </summary>
public class DnSkill : MonoBehaviour
{
	// The kinds of skill (THskill._Type): a skill the player uses, the default attack (2, as
	// SkillTreeItem.IsDefaultSkill reads it), and the default attack that needs no mana.
	public enum Type
	{
		Active			= 0,
		Default			= 2,
		Default_NoMana	= 3,
	}

	public int ID;
	public int GroupID;
	public int type;
	public string iconName = string.Empty;
	public int MP;
	// The cool time in seconds, and the seconds of it still to run.
	public float mCoolingTime;
	// The seconds before the AI may choose the skill again.
	public float mAICoolTime;
	public float AIUseDistance;
	public List<string> optionDesc = new List<string>();

	private int m_nLevel;
	private string m_szAction = string.Empty;
	private float m_fRemainCoolTime;
	private float m_fAIExtraCoolTime;

	// A skill at the level for the actor of the unique ID (under it when it is in the world).
	public static DnSkill Create( int nSkillID, int nLevel, long nActorUniqueID )
	{
		GameObject go = new GameObject( "Skill_" + nSkillID );
		DnSkill kSkill = go.AddComponent<DnSkill>();
		kSkill.ID = nSkillID;
		DnActor kActor = CSmartList<DnActor>.FindFromUniqueID( nActorUniqueID );
		if( kActor == null && DnActor.s_LocalActor != null && DnActor.s_LocalActor.UniqueID == nActorUniqueID )
			kActor = DnActor.s_LocalActor;
		if( kActor != null )
			go.transform.parent = kActor.trans;
		kSkill.SetLevel( nLevel );
		return kSkill;
	}

	// Whether a default attack is the one its group starts from (the lowest ID of the group), which
	// the skill tree shows for the group.
	public static bool IsDefaultBaseSkill( Type eType, int nSkillID, int nGroupID )
	{
		if( eType != Type.Default )
			return false;
		List<ITableHeader> list = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "skill", "_SkillGroupID", nGroupID, false, false );
		if( list == null )
			return true;
		foreach( ITableHeader row in list )
		{
			THskill kSkill = row as THskill;
			if( kSkill != null && (Type)kSkill._Type == Type.Default && kSkill.TableID < nSkillID )
				return false;
		}
		return true;
	}

	public static THskilllevel FindLevelTable( int nSkillID, int nLevel )
	{
		List<ITableHeader> list = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "skilllevel", "_SkillID", nSkillID, false, false );
		if( list == null )
			return null;
		foreach( ITableHeader row in list )
		{
			THskilllevel kLevel = row as THskilllevel;
			if( kLevel != null && kLevel._SkillLevel == nLevel )
				return kLevel;
		}
		return null;
	}

	public int GetLevel()
	{
		return m_nLevel;
	}

	public string GetActionName()
	{
		return m_szAction;
	}

	// Takes the values of the skill's rows at the level.
	public void SetLevel( int nLevel )
	{
		m_nLevel = nLevel;

		THskill kSkill = Singleton<DnTableMng>.Instance.GetItem<THskill>( ID, false );
		if( kSkill != null )
		{
			GroupID = kSkill._SkillGroupID;
			type = kSkill._Type;
			iconName = kSkill._IconName;
		}

		optionDesc.Clear();
		THskilllevel kLevel = FindLevelTable( ID, nLevel );
		if( kLevel == null )
			return;
		MP = (Type)type == Type.Default_NoMana ? 0 : kLevel._MP;
		mCoolingTime = kLevel._CoolTime / 1000f;
		AIUseDistance = kLevel._AIUseDistance;
		m_fAIExtraCoolTime = kLevel._AIExtraCoolTime / 1000f;
		m_szAction = kLevel._Action;
		if( kLevel._SkillGroup != 0 )
			GroupID = kLevel._SkillGroup;

		foreach( int nStateResult in new int[] { kLevel._StateResultID1, kLevel._StateResultID2, kLevel._StateResultID3 } )
		{
			THstateresult kResult = Singleton<DnTableMng>.Instance.GetItem<THstateresult>( nStateResult, false );
			if( kResult == null )
				continue;
			optionDesc.Add( DnStateEffect.MakeEffectString( kResult._Effect, (DnStateEffect.ValueType)kResult._EffectValueType, (int)kResult._EffectValue1 ) );
		}
	}

	// The share of the cool time still to run (0 when the skill is ready).
	public float GetCoolTimePercent()
	{
		if( mCoolingTime <= 0f )
			return 0f;
		return Mathf.Clamp01( m_fRemainCoolTime / mCoolingTime );
	}

	public float GetAICoolTime()
	{
		return mAICoolTime;
	}

	// The AI waits the skill's extra AI cool time before it thinks of the skill again.
	public void ResetAICoolTime()
	{
		mAICoolTime = m_fAIExtraCoolTime;
	}

	public bool IsReady()
	{
		return m_fRemainCoolTime <= 0f;
	}

	// The skill is used: its cool time starts.
	public void StartCoolTime()
	{
		m_fRemainCoolTime = mCoolingTime;
		ResetAICoolTime();
	}

	void Update()
	{
		if( m_fRemainCoolTime > 0f )
			m_fRemainCoolTime = Mathf.Max( m_fRemainCoolTime - Time.deltaTime, 0f );
		if( mAICoolTime > 0f )
			mAICoolTime = Mathf.Max( mAICoolTime - Time.deltaTime, 0f );
	}
}
