using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The game runs once per test process, as it does once per app start (DnMainFrame keeps its own
// statics): the tests share one booted game and one stand-in server and run one after another.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Boots the game as the host does, against the game-server stand-in started in-process on free
/// loopback ports, and drives it with the host's input.
/// </summary>
public static class GameSession
{
	static readonly object s_Lock = new object();
	static GameHost s_Host;
	static GameServer.Server s_Server;
	static int s_NextId;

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

	static void Boot()
	{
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
