using System.Collections.Generic;

/// <summary>
/// The task of skills.
/// </summary>
public class SkillTask : Task<SkillTask>
{
	public SkillTask()
	{
		Instance = this;
	}

	// The rows of the "skill" table of the class (THskill._NeedJobClass); null when it has none.
	public static List<ITableHeader> FindSkillListByJobClass( int nClassID )
	{
		return Singleton<DnTableMng>.Instance.Value2ItemList<int>( "skill", "_NeedJobClass", nClassID, false, false );
	}
}
