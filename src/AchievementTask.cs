/// <summary>
/// The task of the achievements.
/// </summary>
public class AchievementTask : Task<AchievementTask>
{
	public AchievementTask()
	{
		Instance = this;
	}
}
