/// <summary>
/// The task of the gacha store.
/// </summary>
public class GachaTask : Task<GachaTask>
{
	public GachaTask()
	{
		Instance = this;
	}
}
