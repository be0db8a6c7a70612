/// <summary>
/// The task of the village the player is in.
/// </summary>
public class VillageTask : Task<VillageTask>
{
	// The account whose village is shown: the player's own after login.
	public long CurrentVillageAccountUnique { get; set; }

	public VillageTask()
	{
		Instance = this;
	}
}
