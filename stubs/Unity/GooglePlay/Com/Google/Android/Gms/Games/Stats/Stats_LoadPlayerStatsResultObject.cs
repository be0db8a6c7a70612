// Stand-in for the Play Games plugin's Android binding of Stats_LoadPlayerStatsResultObject: src
// only names it as the type argument of the PendingResult that Stats.loadPlayerStats returns, so it
// holds nothing.
namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
