using System;

/// <summary>
/// Settings of the build: where the game's web server is, how the player signs in, the language
/// and the client version that the server checks.
/// </summary>
public static class GameDefine
{
	public static class Server
	{
		// host:port of the web server, without a scheme. The environment variable GAME_SERVER_PORT
		// points the client at a server on another port of this machine (the tests' stand-in).
		public static string game_web_url = "127.0.0.1:" + ( Environment.GetEnvironmentVariable( "GAME_SERVER_PORT" ) ?? "8080" );
	}

	// The platform SDK's sign-in is not used: the player logs in with an ID and a password.
	public static LoginType loginType = LoginType.Normal;
	public static DnLocalize.Language language = DnLocalize.Language.English;
	public static bool isCheckFPS = false;
	public static bool enableControllerPartyMember = false;

	private const int VERSION_CODE = 10000012;

	public static int GetVersionCode()
	{
		return VERSION_CODE;
	}
}
