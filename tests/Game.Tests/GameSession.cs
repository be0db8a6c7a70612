using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The game runs once per test process, as it does once per app start (DnMainFrame keeps its own
// statics): the tests share one booted game and one stand-in server and run one after another.
[assembly: CollectionBehavior( DisableTestParallelization = true )]
// Since they share one game, they run in one order on every machine: by class, then by name.
[assembly: TestCollectionOrderer( "ByNameOrder", "Game.Tests" )]
[assembly: TestCaseOrderer( "ByNameOrder", "Game.Tests" )]

public class ByNameOrder : ITestCollectionOrderer, Xunit.Sdk.ITestCaseOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections( IEnumerable<ITestCollection> collections )
	{
		return collections.OrderBy( c => c.DisplayName, StringComparer.Ordinal );
	}

	public IEnumerable<T> OrderTestCases<T>( IEnumerable<T> cases ) where T : ITestCase
	{
		return cases.OrderBy( c => c.DisplayName, StringComparer.Ordinal );
	}
}

/// <summary>
/// Boots the game as the host does, against the game-server stand-in started in-process on free
/// loopback ports, and drives it with the host's input.
/// </summary>
public static class GameSession
{
	static readonly object s_Lock = new object();
	static GameHost s_Host;
	static GameServer.Server s_Server;

	// Whether the boot ended in the login scene with its frame object.
	public static bool LoginFrameAtBoot;
	static int s_NextId;
	static readonly System.Collections.Generic.List<string> s_Log = new System.Collections.Generic.List<string>();

	public static GameHost Host
	{
		get
		{
			lock( s_Lock )
			{
				if( s_Host == null )
					Boot();
				return s_Host;
			}
		}
	}

	public static GameServer.Server Server
	{
		get
		{
			GameHost host = Host;
			return s_Server;
		}
	}

	// Every line the game has logged since the boot.
	public static string[] Log
	{
		get
		{
			lock( s_Log )
				return s_Log.ToArray();
		}
	}

	// The lines logged from now on, when the returned mark is given to LogSince.
	public static int LogMark
	{
		get
		{
			lock( s_Log )
				return s_Log.Count;
		}
	}

	public static string[] LogSince( int mark )
	{
		lock( s_Log )
			return s_Log.GetRange( mark, s_Log.Count - mark ).ToArray();
	}

	static void Boot()
	{
		EngineLoop.LogWritten += ( type, line ) =>
		{
			lock( s_Log )
				s_Log.Add( line );
		};
		string data = Path.Combine( Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( data );
		Environment.SetEnvironmentVariable( "GAME_DATA_PATH", data );

		s_Server = new GameServer.Server();
		s_Server.Start( 0, 0 );
		Environment.SetEnvironmentVariable( "GAME_SERVER_PORT", s_Server.HttpPort.ToString() );
		GameDefine.Server.game_web_url = s_Server.WebUrl;

		s_Host = new GameHost();
		s_Host.Boot();
		StepUntil( () => Application.loadedLevelName == "LoginScene" && DnLoginFrame.Instance != null );
		LoginFrameAtBoot = GameObject.Find( "LoginFrame" ) != null;
	}

	// A name no earlier test used.
	public static string NewId( string prefix )
	{
		return prefix + Interlocked.Increment( ref s_NextId ) + DateTime.UtcNow.Ticks % 100000;
	}

	// Runs frames (with a little real time for the network) until the condition holds.
	public static void StepUntil( Func<bool> condition, int maxFrames = 3000 )
	{
		for( int i = 0; i < maxFrames; ++i )
		{
			if( condition() )
				return;
			s_Host.Step();
			Thread.Sleep( 1 );
		}
		Assert.True( condition(), "the game did not reach the expected state" );
	}

	public static void Step( int frames )
	{
		for( int i = 0; i < frames; ++i )
		{
			s_Host.Step();
			Thread.Sleep( 1 );
		}
	}

	public static void Click( string path )
	{
		Assert.True( Host.Click( path ), "nothing to click at " + path );
		Step( 2 );
	}

	// Whether an object at that path (or path end) is active.
	public static bool IsShown( string path )
	{
		return GameHost.Find( path ) != null;
	}

	// Closes the message boxes left open (Cancel where the box has it, else OK).
	public static void DismissBoxes()
	{
		for( int i = 0; i < 5 && IsShown( "MessageBoxUI/Panel" ); ++i )
		{
			if( !Host.Click( "MessageBoxUI/Panel/Button_Cancel" ) )
				Host.Click( "MessageBoxUI/Panel/Button_OK" );
			Step( 15 );
		}
	}

	// Back to the login screen, logged out, with no box open: replies still on their way arrive
	// first.
	public static void ToLoginScreen()
	{
		GameHost host = Host;
		if( Application.loadedLevelName != "LoginScene" )
		{
			Task<LoginTask>.Instance.OnLogoutAndGoLoginscene();
			StepUntil( () => Application.loadedLevelName == "LoginScene" && IsShown( "New_LoginUI/Login" ) );
		}
		Step( 60 );
		DismissBoxes();
		if( !IsShown( "New_LoginUI/Login" ) )
			( MonoSingleton<UIManager>.instance.OpenUI( UIList.New_LoginUI ) as New_LoginUI ).Set( New_LoginUI.eState.Login );
		StepUntil( () => IsShown( "New_LoginUI/Login/ID" ) );
	}

	// Logs in on the login screen with an ID and password.
	public static void LogIn( string id, string password )
	{
		ToLoginScreen();
		Type( "Login/ID", id );
		Type( "Login/Password", password );
		Click( "Login/Button_Login" );
	}

	// An account with characters of these classes, logged in and standing in the village.
	public static GameServer.Account InVillage( params byte[] classes )
	{
		string id = NewId( "char" );
		GameServer.Account account = Server.State.CreateAccount( id, id, NewId( "Nk" ) );
		foreach( byte classID in classes )
			Server.State.CreateCharacter( account, classID );
		LogIn( id, id );
		StepUntil( () => Application.loadedLevelName == "VillageScene" && IsShown( "LobbyCharInfo/CharTouch0" ) );
		Step( 10 );
		return account;
	}

	public static void Type( string path, string text )
	{
		Assert.True( Host.Type( path, text ), "no input at " + path );
	}

	public static string LabelText( string path )
	{
		GameObject go = GameHost.Find( path );
		Assert.NotNull( go );
		return go.GetComponent<UILabel>().text;
	}
}
