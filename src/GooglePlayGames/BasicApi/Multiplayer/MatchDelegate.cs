/*
 * Delegate that passes a turn-based match and a boolean auto-launch flag.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
	using System.Runtime.CompilerServices;

	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
