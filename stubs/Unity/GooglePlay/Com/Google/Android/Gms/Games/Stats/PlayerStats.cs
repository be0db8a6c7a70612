// Stand-in for the Play Games plugin's Android binding of the PlayerStats interface: src only names
// it as the return type of Stats_LoadPlayerStatsResult.getPlayerStats, so it declares nothing.
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
	}
}
