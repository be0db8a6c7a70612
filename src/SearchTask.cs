/// <summary>
/// The task of the searches (items, rankings).
/// </summary>
public class SearchTask : Task<SearchTask>
{
	public SearchTask()
	{
		Instance = this;
	}
}
