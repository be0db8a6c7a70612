/// <summary>
/// The task of the party the player forms for a dungeon.
/// </summary>
public class PartyTask : Task<PartyTask>
{
	public PartyTask()
	{
		Instance = this;
	}
}
