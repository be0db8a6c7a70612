/*
 * Drives the one running client through the version check, new and known accounts, login, the
 * requests sent after login, the game socket's keep-alive and the network-failure path, then
 * checks both the client and GameServer.Server's state. All tests share GameSession and its
 * server, so each test makes its accounts with GameSession.NewId to keep them apart. Log checks
 * take GameSession.LogMark before an action and read only the lines after it with LogSince. The
 * refused-version test runs its own server and a separate HostProcess, so the quit it expects
 * happens in that process and not in the shared session.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The version check, accounts and login, what goes out after login and where it leads, the
/// game-server socket and the network failure path, against the game-server stand-in (logout is
/// GmSettingsTests', from the settings' button).
/// </summary>
public class LoginTests
{
	/// <summary>
	/// The shared session's server: every test here reads and changes the same server state.
	/// </summary>
	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	/// <summary>
	/// Creates an account whose password is "pw" followed by its ID, with one class-1 character;
	/// the tests log in with that same "pw" + id pairing. With a character, login ends in
	/// VillageScene, unlike the new-account test, which has none and ends in CharCreateScene.
	/// </summary>
	static GameServer.Account NewAccountWithCharacter( out string id )
	{
		id = GameSession.NewId( "known" );
		GameServer.Account account = Server.State.CreateAccount( id, "pw" + id, GameSession.NewId( "Nk" ) );
		Server.State.CreateCharacter( account, 1 );
		return account;
	}

	[Fact]
	public void VersionCheck_AnAcceptedVersionGoesOn()
	{
		GameSession.ToLoginScreen();
		int mark = GameSession.LogMark;
		// The check is called directly rather than through the UI; the shared server accepts this
		// client's version, so the next request in the log is AUTH.
		Task<LoginTask>.Instance.ReqCheckVersion();
		GameSession.Step( 60 );

		// An AUTH packet after the mark shows the client went past the check.
		Assert.Contains( GameSession.LogSince( mark ), l => l.Contains( "Packet : Login, AUTH" ) );
		Assert.False( GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.True( GameSession.IsShown( "New_LoginUI/Login" ) );
	}

	[Fact]
	public void VersionCheck_ARefusedVersionShowsItsMessageAndQuits()
	{
		GameServer.ServerSettings settings = new GameServer.ServerSettings();
		// One above the client's own code, so this client's version is refused.
		settings.AcceptedClientVersion = GameDefine.GetVersionCode() + 1;
		using( GameServer.Server newer = new GameServer.Server( settings ) )
		{
			newer.Start( 0, 0 );
			// The script shows, clicks OK, waits and shows again. If the client quits on OK, the
			// second "show" never runs.
			HostProcess run = HostProcess.Run( newer.HttpPort, "wait 60", "show", "click MessageBoxUI/Panel/Button_OK", "wait 300", "show" );

			Assert.Contains( "A new version of the game is out.", run.Output );
			Assert.Contains( "Finalize UI Manager", run.Output );
			// Exactly one "> show" echo means the second command never ran, because the process
			// ended after OK.
			Assert.Equal( 1, run.Output.Split( '\n' ).Count( l => l.Trim() == "> show" ) );
		}
	}

	[Fact]
	public void NewAccount_IsCreated_GivenANickname_AndLoggedInToCharacterCreation()
	{
		string id = GameSession.NewId( "new" );
		// Only the first eight characters are kept for the nickname.
		string nick = GameSession.NewId( "Hero" ).Substring( 0, 8 );
		GameSession.ToLoginScreen();
		int mark = GameSession.LogMark;

		GameSession.Type( "Login/ID", id );
		GameSession.Click( "Login/Button_Join" );
		GameSession.StepUntil( () => GameSession.IsShown( "New_LoginUI/CreateNick" ) );
		GameSession.Type( "CreateNick/Nick", nick );
		GameSession.Click( "CreateNick/Button_OK" );
		// A new account is asked to play the tutorial first; a cancel skips it.
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel/Button_Cancel" ) );
		GameSession.DismissBoxes();
		// A fresh account has no character, so after the tutorial box the client goes to character
		// creation.
		GameSession.StepUntil( () => Application.loadedLevelName == "CharCreateScene" );

		string[] log = GameSession.LogSince( mark );
		Assert.Contains( log, l => l.Contains( "Packet : Login, ACCOUNT_CHECK" ) );
		Assert.Contains( log, l => l.Contains( "Packet : Login, CREATE_ACCOUNT" ) );
		Assert.Contains( log, l => l.Contains( "Packet : Login, CREATE_NICKNAME" ) );
		// The nickname must be stored both on the server's account and in the client's PlayerTask.
		Assert.Equal( nick, Server.State.FindAccount( id ).NickName );
		Assert.Equal( nick, Task<PlayerTask>.Instance.NickName );
	}

	[Fact]
	public void Nickname_TheWordFilterRefuses_IsNotSent()
	{
		string id = GameSession.NewId( "bad" );
		GameSession.ToLoginScreen();
		GameSession.Type( "Login/ID", id );
		GameSession.Click( "Login/Button_Join" );
		GameSession.StepUntil( () => GameSession.IsShown( "New_LoginUI/CreateNick" ) );
		// The mark is taken after the nickname screen shows, so only what the OK press sends is
		// checked.
		int mark = GameSession.LogMark;

		GameSession.Type( "CreateNick/Nick", "admin7" );
		GameSession.Click( "CreateNick/Button_OK" );
		GameSession.Step( 30 );

		Assert.Equal( "This nickname cannot be used.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		// The filter acts on the client: no CREATE_NICKNAME goes out, and the server's nickname
		// stays empty.
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "Packet : Login, CREATE_NICKNAME" ) );
		Assert.True( string.IsNullOrEmpty( Server.State.FindAccount( id ).NickName ) );
	}

	[Fact]
	public void KnownAccount_LogsIn_ToTheVillageWithItsCurrentCharacter()
	{
		string id;
		GameServer.Account account = NewAccountWithCharacter( out id );

		GameSession.LogIn( id, "pw" + id );
		// The scene name alone is not enough; the test also waits for the VillageFrame object to
		// exist.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameObject.Find( "VillageFrame" ) != null );

		Assert.Equal( account.AccountUnique, Singleton<PmNetworkManager>.Instance.AccountUnique );
		Assert.Equal( account.Characters[0].CharacterUnique, Task<PlayerTask>.Instance.CurrentCharacterUnique );
	}

	[Fact]
	public void WrongPassword_IsRefusedWithItsMessage()
	{
		string id;
		NewAccountWithCharacter( out id );

		GameSession.LogIn( id, "not-the-password" );
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );

		// StartsWith, because the message can go on past "Login failed.".
		Assert.StartsWith( "Login failed.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		Assert.Equal( "LoginScene", Application.loadedLevelName );
		// The ID and password come back for another try.
		GameSession.Step( 2 );
		Assert.True( GameSession.IsShown( "New_LoginUI/Login/Button_Login" ) );
	}

	[Fact]
	public void EmptyId_IsRefusedBeforeAnythingIsSent()
	{
		// The empty ID is caught on the client: no LOGIN packet appears after the mark.
		int mark = GameSession.LogMark;
		GameSession.LogIn( "", "whatever" );
		GameSession.Step( 30 );

		Assert.Equal( "Enter your ID.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "Packet : Login, LOGIN" ) );
	}

	[Fact]
	public void AfterLogin_TheRequestsGoOutInOrder()
	{
		string id;
		GameServer.Account account = NewAccountWithCharacter( out id );
		// A second character, so two CHAR_INFO requests are expected and listCharacters ends with
		// 2 entries.
		Server.State.CreateCharacter( account, 2 );
		int mark = GameSession.LogMark;

		GameSession.LogIn( id, "pw" + id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" );
		// ALTAR_INFO is the last expected request, so waiting for it means the whole sequence has
		// gone out.
		GameSession.StepUntil( () => GameSession.LogSince( mark ).Any( l => l.Contains( "Packet : Character, ALTAR_INFO" ) ) );

		// Keeps the lines that start with "=" and contain "Packet : ", takes the text after that
		// 9-character marker, and keeps its first two comma fields. For example, "…Packet : Login,
		// LOGIN, 40" becomes "Login, LOGIN".
		string[] sent = GameSession.LogSince( mark ).Where( l => l.StartsWith( "=" ) && l.Contains( "Packet : " ) )
			.Select( l => l.Substring( l.IndexOf( "Packet : " ) + 9 ) )
			.Select( l => string.Join( ", ", l.Split( ',' ).Take( 2 ).Select( p => p.Trim() ) ) ).ToArray();
		string[] expected =
		{
			"Login, LOGIN", "Social, FRIEND_REGISTRATION", "System, DUNGEON_CLEAR_INFO", "Character, CHAR_INFO", "Character, CHAR_INFO",
			"Collection, MONSTER", "Item, RANDOM_ITEM_STORE", "Character, ALTAR_INFO",
		};
		// An in-order subsequence match. `at` moves on only when the next expected command
		// appears, so other requests in between are allowed, and each of the two CHAR_INFO entries
		// needs its own match. If ALTAR_INFO only came before MONSTER, `at` would stop at 7 of 8
		// and the check would fail.
		int at = 0;
		foreach( string command in sent )
		{
			if( at < expected.Length && command == expected[at] )
				++at;
		}
		Assert.True( at == expected.Length, "sent in this order: " + string.Join( " | ", sent ) );
		// The log gives a request's length, not its data with the session key.
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "Packet : " ) && l.Contains( Server.State.FindSessionOf( account ).KeyText ) );
		Assert.Equal( 2, Task<PlayerTask>.Instance.listCharacters.Count );
	}

	[Fact]
	public void InTheVillage_TheClientLogsInToTheGameServer_AndKeepsItAlive()
	{
		string id;
		GameServer.Account account = NewAccountWithCharacter( out id );
		GameSession.LogIn( id, "pw" + id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" );
		// The server gets a session and its Connection only when the client's game socket logs in.
		GameSession.StepUntil( () => Server.State.FindSessionOf( account ) != null && Server.State.FindSessionOf( account ).Connection != null );
		Assert.True( Singleton<PmNetworkManager>.Instance.IsConnected );

		// The keep-alive goes out when its time comes: the socket's next keep-alive time is moved
		// to now instead of waiting a minute.
		GameServer.Session session = Server.State.FindSessionOf( account );
		DateTime before = session.LastSeen;
		// Private fields are reached by reflection, so renaming m_kNetwork or m_nStillAliveTicks
		// makes this test fail at run time.
		object network = typeof(PmNetworkManager).GetField( "m_kNetwork", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( Singleton<PmNetworkManager>.Instance );
		network.GetType().GetField( "m_nStillAliveTicks" ).SetValue( network, 0L );
		// LastSeen moves on only when the server receives the keep-alive.
		GameSession.StepUntil( () => session.LastSeen > before );
	}

	[Fact]
	public void NetworkFailure_ShowsItsBox_AndTheCheckLeadsBackToLogin_OrAsksAgain()
	{
		string id;
		NewAccountWithCharacter( out id );
		GameSession.ToLoginScreen();
		// The ports are saved so the server can restart on the same ones and the client's URLs
		// still reach it.
		int port = Server.HttpPort;
		int tcpPort = Server.TcpPort;

		// The server goes down: a request fails, its box shows and OK goes to the network check.
		Server.Stop();
		GameSession.LogIn( id, "pw" + id );
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.Equal( "Network Error", GameSession.LabelText( "MessageBoxUI/Panel/Title" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => Application.loadedLevelName == "NetworkFailedScene" && GameSession.IsShown( "MessageBoxUI/Panel" ) );

		// The check's download fails while the server is down, and the box comes back.
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		// OK starts the check's download: the box closes, then comes back when the download fails.
		GameSession.StepUntil( () => !GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.Equal( "NetworkFailedScene", Application.loadedLevelName );

		// With the server back the download succeeds and the login scene loads.
		Server.Start( port, tcpPort );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => Application.loadedLevelName == "LoginScene" && DnLoginFrame.Instance != null );
	}

	[Fact]
	public void ServerList_ShowsTheSignInServers_AndThePickedOneIsUsed()
	{
		GameSession.ToLoginScreen();
		// A sign-in result is built by hand and fed to LoginTask, not fetched from a server.
		ResAuthResult signIn = new ResAuthResult();
		// The "no" value of this JSON is expected to become LoginTask.userID.
		signIn.DecryptAuthData = "{\"no\":\"signed-in-user\"}";
		// Server number 2 is current, so only the second row is expected to carry the star.
		signIn.CurrentServerNum = 2;
		signIn.ServerList = new System.Collections.Generic.List<WorldServerInfo>();
		foreach( short number in new short[] { 1, 2 } )
		{
			WorldServerInfo info = new WorldServerInfo();
			info.ServerNumber = number;
			info.ServerName = "World " + number;
			// Both entries point at the same local server under different host names, so the URL
			// read back shows which entry was picked.
			info.ServerURL = number == 1 ? "localhost" : "127.0.0.1";
			info.ServerPORT = Server.HttpPort;
			signIn.ServerList.Add( info );
		}
		Task<LoginTask>.Instance.SetResAuthResult( signIn );
		( MonoSingleton<UIManager>.instance.OpenUI( UIList.New_LoginUI ) as New_LoginUI ).Set( New_LoginUI.eState.ServerSelect );
		GameSession.Step( 5 );

		Assert.Equal( "signed-in-user", Task<LoginTask>.Instance.userID );
		Assert.Equal( "World 1", GameSession.LabelText( "ServerSelect/Grid/Server00/Label_ServerName" ) );
		Assert.Equal( "World 2", GameSession.LabelText( "ServerSelect/Grid/Server01/Label_ServerName" ) );
		Assert.False( GameSession.IsShown( "Server00/Sprite_star" ) );
		Assert.True( GameSession.IsShown( "Server01/Sprite_star" ) );

		GameSession.Click( "ServerSelect/Grid/Server01" );
		// Picking row Server01 sets the web URL from that entry's host and port, with a trailing
		// slash.
		Assert.Equal( "http://127.0.0.1:" + Server.HttpPort + "/", WebPacketManager.ms_strURL );
		Assert.Equal( 2, Task<LoginTask>.Instance.GetCurrntSelectServerInfo().ServerNumber );
		Assert.True( GameSession.IsShown( "New_LoginUI/Login" ) );
	}
}
