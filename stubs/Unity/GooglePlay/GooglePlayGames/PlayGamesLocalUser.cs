// Stand-in for the Play Games plugin's PlayGamesLocalUser: src only names its nested PlayerStats in
// the callback type of IClientImpl.GetPlayerStats, so both classes hold nothing.
namespace GooglePlayGames
{
	public class PlayGamesLocalUser
	{
		public class PlayerStats
		{
		}
	}
}
