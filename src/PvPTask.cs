/// <summary>
/// The task of PvP matches.
/// </summary>
public class PvPTask : Task<PvPTask>
{
	// The characters chosen for a tag match, by character unique; 0 for an empty slot.
	public long[] playerTagMatchCharacterUniqueIDs = new long[3];

	public PvPTask()
	{
		Instance = this;
	}
}
