/*
 * Token source that gives an email, an access token, and codes or tokens keyed by a server client
 * id.
 */
namespace GooglePlayGames
{
	internal interface TokenClient
	{
		string GetEmail();
		string GetAccessToken();
		string GetAuthorizationCode(string serverClientId);
		string GetIdToken(string serverClientId);
	}
}
