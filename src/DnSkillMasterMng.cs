using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers the local actor skills to learn or raise: the skills of its class whose next level its
/// character level reaches (SkillLevelUpUI shows them, and the one picked is raised).
/// </summary>
public class DnSkillMasterMng : Singleton<DnSkillMasterMng>
{
	// A skill and the level it would reach.
	public class SkillUpInfo
	{
		public THskill skill;
		public int nextLevel;
		public THskilllevel levelTable;
	}

	private DnSkillMasterMng()
	{
	}

	// Up to nCount of the skills that can be raised now, picked at random.
	public List<SkillUpInfo> GetSkillUpList( int nCount )
	{
		List<SkillUpInfo> list = GetAllSkillUp();
		List<SkillUpInfo> result = new List<SkillUpInfo>();
		while( result.Count < nCount && list.Count > 0 )
		{
			int nIndex = Random.Range( 0, list.Count );
			result.Add( list[nIndex] );
			list.RemoveAt( nIndex );
		}
		return result;
	}

	// The tutorial always offers the same: the first three in the order of the skill table.
	public List<SkillUpInfo> GetSkillUpList_Tutorial()
	{
		List<SkillUpInfo> list = GetAllSkillUp();
		if( list.Count > 3 )
			list.RemoveRange( 3, list.Count - 3 );
		return list;
	}

	public void LevelUpSkill( SkillUpInfo kInfo )
	{
		DnActor kActor = DnActor.s_LocalActor;
		if( kActor == null || kInfo == null || kInfo.skill == null )
			return;
		// The list is shown again when the server has raised it (SkillTreeTask).
		kActor.CmdAddSkill( kInfo.skill.TableID, false, 0L );
	}

	private List<SkillUpInfo> GetAllSkillUp()
	{
		List<SkillUpInfo> result = new List<SkillUpInfo>();
		DnActor kActor = DnActor.s_LocalActor;
		if( kActor == null || kActor.State == null || kActor.SkillUser == null )
			return result;

		List<ITableHeader> list = SkillTask.FindSkillListByJobClass( (int)kActor.State.actorType );
		if( list == null )
			return result;
		List<THskill> skills = new List<THskill>();
		foreach( ITableHeader row in list )
		{
			THskill kSkill = row as THskill;
			if( kSkill != null && kSkill.TableID != 0 && (DnSkill.Type)kSkill._Type != DnSkill.Type.Default_NoMana )
				skills.Add( kSkill );
		}
		skills.Sort( ( a, b ) => a._Order - b._Order );

		foreach( THskill kSkill in skills )
		{
			DnSkill kLearnt = kActor.SkillUser.GetSkill( kSkill.TableID, true );
			int nNextLevel = kLearnt != null ? kLearnt.GetLevel() + 1 : 1;
			THskilllevel kLevel = DnSkill.FindLevelTable( kSkill.TableID, nNextLevel );
			if( kLevel == null || kLevel._LevelLimit > kActor.State.Level )
				continue;
			// The skill the level needs, learnt to the level it needs (as the skill tree shows it).
			if( kLevel._NeedSkillID != 0 )
			{
				DnSkill kNeed = kActor.SkillUser.GetSkill( kLevel._NeedSkillID, true );
				if( kNeed == null || kNeed.GetLevel() < kLevel._NeedSkillLevel )
					continue;
			}
			SkillUpInfo kInfo = new SkillUpInfo();
			kInfo.skill = kSkill;
			kInfo.nextLevel = nNextLevel;
			kInfo.levelTable = kLevel;
			result.Add( kInfo );
		}
		return result;
	}
}
