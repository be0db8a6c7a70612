/// <summary>
/// The task of the skills.
/// </summary>
public class SkillTask : Task<SkillTask>
{
	public SkillTask()
	{
		Instance = this;
	}
}
