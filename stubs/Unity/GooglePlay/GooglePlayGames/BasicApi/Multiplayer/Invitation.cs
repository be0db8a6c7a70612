// Stand-in for the Play Games plugin's Invitation: src only names it as the first parameter of
// InvitationReceivedDelegate, so it holds nothing.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
