/// <summary>
/// The task of the monster collection.
/// </summary>
public class CollectionTask : Task<CollectionTask>
{
	public CollectionTask()
	{
		Instance = this;
	}
}
