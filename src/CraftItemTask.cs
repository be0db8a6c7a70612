/// <summary>
/// The task of crafting.
/// </summary>
public class CraftItemTask : Task<CraftItemTask>
{
	public CraftItemTask()
	{
		Instance = this;
	}
}
