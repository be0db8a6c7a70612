/// <summary>
/// The task of friends and the other social features.
/// </summary>
public class SocialTask : Task<SocialTask>
{
	public short MAX_FRIEND_COUNT;
	// How many friends may still be deleted, and when that count was last reset (DnDate seconds).
	public byte FRIEND_DELETE_COUNT;
	public int FRIEND_DELETE_TIME;

	public SocialTask()
	{
		Instance = this;
	}
}
