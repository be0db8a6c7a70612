/// <summary>
/// The task of the dragon road.
/// </summary>
public class DragonRoadTask : Task<DragonRoadTask>
{
	public DragonRoadTask()
	{
		Instance = this;
	}
}
