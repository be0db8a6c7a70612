/// <summary>
/// The task of the skill tree.
/// </summary>
public class SkillTreeTask : Task<SkillTreeTask>
{
	public SkillTreeTask()
	{
		Instance = this;
	}
}
