// Stand-in for the game server's process: `dotnet run --project stubs/GameServer [--http-port N]
// [--tcp-port N] [--client-version N] [--gm ID]` (or GAME_SERVER_PORT, GAME_TCP_PORT,
// GAME_CLIENT_VERSION, GAME_GM_IDS) starts the server, tells each request and its answer on
// standard output, and runs until Ctrl+C or SIGTERM.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main( string[] args )
		{
			ServerSettings kSettings;
			try
			{
				kSettings = ServerSettings.FromEnvironment( args );
			}
			catch( ArgumentException e )
			{
				Console.Error.WriteLine( e.Message );
				return 2;
			}

			object kConsoleLock = new object();
			Server kServer = new Server( kSettings );
			kServer.Log = strLine =>
			{
				lock( kConsoleLock )
				{
					Console.WriteLine( strLine );
				}
			};

			try
			{
				kServer.Start();
			}
			catch( Exception e )
			{
				Console.Error.WriteLine( "the game server could not start: " + e.Message );
				return 1;
			}

			Console.WriteLine( string.Format( "game server: web http://127.0.0.1:{0}/default.aspx, socket 127.0.0.1:{1}, client version {2}. Ctrl+C stops it.",
				kServer.HttpPort, kServer.TcpPort, kSettings.AcceptedClientVersion ) );

			ManualResetEventSlim kQuit = new ManualResetEventSlim( false );
			Console.CancelKeyPress += ( sender, e ) =>
			{
				e.Cancel = true;
				kQuit.Set();
			};
			using( PosixSignalRegistration.Create( PosixSignal.SIGTERM, kContext =>
			{
				kContext.Cancel = true;
				kQuit.Set();
			} ) )
			{
				kQuit.Wait();
			}

			kServer.Stop();
			Console.WriteLine( "game server: stopped" );
			return 0;
		}
	}
}
