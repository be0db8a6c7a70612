// Stand-in for the game server as a whole: the web server (WebListener) and the game-server socket
// (SocketListener) on 127.0.0.1, the commands each answers, and the store they share (State, with
// the accounts). Program runs it; a test starts it in-process, on free ports with Start(0, 0):
//
//	using( Server kServer = new Server() )
//	{
//		kServer.Start( 0, 0 );
//		kServer.State.CreateAccount( "id", "pw", "Nick" );
//		... the client at 127.0.0.1:kServer.HttpPort (GAME_SERVER_PORT) ...
//	}
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Server : IDisposable
	{
		private WebListener m_kWeb;
		private SocketListener m_kSocket;
		private CommandTable m_kWebCommands = new CommandTable();
		private CommandTable m_kSocketCommands = new CommandTable();
		private Action<string> m_kLog;

		public ServerSettings Settings { get; private set; }
		public ServerState State { get; private set; }

		public Server( ServerSettings kSettings = null )
		{
			Settings = kSettings ?? new ServerSettings();
			State = new ServerState( Settings );

			m_kWebCommands.Add( new LoginCommands( State ) );
			m_kWebCommands.Add( new CharCommands( State ) );
			m_kWebCommands.Add( new ItemCommands( State ) );
			m_kWebCommands.Add( new SocialCommands( State ) );
			m_kWebCommands.Add( new PvpCommands( State ) );
			m_kWebCommands.Add( new AltarCommands( State ) );
			m_kWebCommands.Add( new DragonRoadCommands( State ) );
			m_kWebCommands.Add( new CollectionCommands() );
			m_kWebCommands.Add( new SystemCommands() );
			m_kWebCommands.Add( new VillageCommands( State ) );
			m_kWebCommands.Add( new GMCommands( State ) );
			m_kWebCommands.Add( new InventoryCommands( State ) );
			m_kWebCommands.Add( new DungeonCommands( State ) );
			m_kWebCommands.Add( new FarmCommands( State ) );
			m_kWebCommands.Add( new ExchangeCommands( State ) );
			m_kWebCommands.Add( new GrowthCommands( State ) );
			m_kWebCommands.Add( new MissionCommands( State ) );
			m_kWebCommands.Add( new EventCommands( State ) );
			m_kWebCommands.Add( new EventShopCommands( State ) );
			m_kWebCommands.Add( new TimeCountCommands( State ) );
			m_kWebCommands.Add( new ShopCommands( State ) );
			m_kWebCommands.Add( new PostCommands( State ) );
			m_kWebCommands.Add( new UpgradeCommands( State ) );
			m_kWebCommands.Add( new RunCommands( State ) );
			m_kSocketCommands.Add( new GameServerCommands( State ) );
			m_kSocketCommands.Add( new ChatCommands( State ) );
		}

		// Where each request and its answer are told (null: nowhere).
		public Action<string> Log
		{
			get { return m_kLog; }
			set
			{
				m_kLog = value;
				m_kWebCommands.Log = value;
				m_kSocketCommands.Log = value;
				if( m_kWeb != null )
					m_kWeb.Log = value;
			}
		}

		// The accounts as they are now.
		public List<Account> Accounts
		{
			get { return State.Accounts; }
		}

		public bool IsRunning
		{
			get { return m_kWeb != null; }
		}

		// The ports listened on (after Start).
		public int HttpPort
		{
			get { return m_kWeb != null ? m_kWeb.Port : 0; }
		}

		public int TcpPort
		{
			get { return m_kSocket != null ? m_kSocket.Port : 0; }
		}

		// The value for the client's GameDefine.Server.game_web_url: host and port, no scheme.
		public string WebUrl
		{
			get { return string.Format( "127.0.0.1:{0}", HttpPort ); }
		}

		// The sockets connected now.
		public int ConnectionCount
		{
			get { return m_kSocket != null ? m_kSocket.ConnectionCount : 0; }
		}

		// Starts on the settings' ports.
		public void Start()
		{
			Start( Settings.HttpPort, Settings.TcpPort );
		}

		// Starts on these ports; 0 takes a free one (HttpPort and TcpPort tell which).
		public void Start( int nHttpPort, int nTcpPort )
		{
			if( IsRunning )
				throw new InvalidOperationException( "the game server runs already" );

			m_kSocket = new SocketListener( State, m_kSocketCommands );
			m_kSocket.Start( nTcpPort );
			State.GameServerPort = m_kSocket.Port;

			m_kWeb = new WebListener( State, m_kWebCommands );
			m_kWeb.Log = m_kLog;
			try
			{
				m_kWeb.Start( nHttpPort );
			}
			catch( Exception )
			{
				m_kWeb = null;
				m_kSocket.Stop();
				m_kSocket = null;
				throw;
			}
		}

		// Stops listening and closes every socket; the accounts and sessions stay.
		public void Stop()
		{
			if( m_kWeb != null )
				m_kWeb.Stop();
			if( m_kSocket != null )
				m_kSocket.Stop();
			m_kWeb = null;
			m_kSocket = null;
		}

		public void Dispose()
		{
			Stop();
		}
	}
}
