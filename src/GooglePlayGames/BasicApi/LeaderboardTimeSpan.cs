/*
 * Time spans that start at one: Daily is 1, Weekly is 2 and AllTime is 3.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly,
		AllTime
	}
}
