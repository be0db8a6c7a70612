// Stand-in for the Play Games plugin's CommonStatusCodes: src only names it in the callback type of
// IClientImpl.GetPlayerStats and reads no value of it, so the enum has no members.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
	}
}
