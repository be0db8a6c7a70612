/// <summary>
/// The task of the missions of a dungeon run.
/// </summary>
public class MissionTask : Task<MissionTask>
{
	public MissionTask()
	{
		Instance = this;
	}
}
