/// <summary>
/// The task of runes.
/// </summary>
public class RuneTask : Task<RuneTask>
{
	public RuneTask()
	{
		Instance = this;
	}
}
