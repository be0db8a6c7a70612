// Stand-in for the Play Games plugin's TurnBasedMatch: src only names it as the first parameter of
// MatchDelegate, so it holds nothing.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}
}
