/*
 * Delegate that passes a received invitation and a flag for auto-accepting it.
 */
namespace GooglePlayGames.BasicApi
{
	using System.Runtime.CompilerServices;

	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
