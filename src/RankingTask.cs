/// <summary>
/// The task of the rankings.
/// </summary>
public class RankingTask : Task<RankingTask>
{
	public RankingTask()
	{
		Instance = this;
	}
}
