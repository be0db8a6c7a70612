// Stand-in for one client connection of the game server's socket. Its frames are the game's own:
// [PacketHeader: int16 size (the header included), main, sub][payload], as PmNetworkManager.SendPacket
// writes them and RecvBuffer cuts them. Each request is answered by the socket's commands and the
// reply goes back as one frame. The connection ends when the client closes it, sends nothing for
// the settings' timeout, sends a frame that is not one, or a command asks for it (LOGOUT, a failed
// GS_LOGIN); the session it logged in with then ends.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public class SocketConnection
	{
		private TcpClient m_kClient;
		private NetworkStream m_kStream;
		private ServerState m_kState;
		private CommandTable m_kCommands;
		private Action<SocketConnection> m_kOnClosed;
		private Thread m_kThread;
		private object m_kSendLock = new object();
		private volatile bool m_bClosed = false;

		// The session that logged this socket in (GS_LOGIN); changed under the state's SyncRoot.
		public Session Session;

		public string Name { get; private set; }

		public SocketConnection( TcpClient kClient, ServerState kState, CommandTable kCommands, Action<SocketConnection> kOnClosed )
		{
			m_kClient = kClient;
			m_kState = kState;
			m_kCommands = kCommands;
			m_kOnClosed = kOnClosed;
			Name = "tcp " + kClient.Client.RemoteEndPoint;

			m_kClient.NoDelay = true;
			m_kStream = m_kClient.GetStream();
			m_kStream.ReadTimeout = Math.Max( 1, kState.Settings.SocketTimeoutSeconds ) * 1000;
		}

		public bool IsClosed
		{
			get { return m_bClosed; }
		}

		public void Start()
		{
			m_kThread = new Thread( _Run );
			m_kThread.IsBackground = true;
			m_kThread.Name = Name;
			m_kThread.Start();
		}

		// One frame to the client; a connection that cannot take it is closed.
		public void Send( byte[] bytPacket )
		{
			try
			{
				lock( m_kSendLock )
				{
					m_kStream.Write( bytPacket, 0, bytPacket.Length );
				}
			}
			catch( Exception )
			{
				Close();
			}
		}

		public void Close()
		{
			m_bClosed = true;
			m_kClient.Close();
		}

		private void _Run()
		{
			try
			{
				int nHeaderSize = PacketHeader.CalcSize( 0 );
				while( false == m_bClosed )
				{
					byte[] bytSize = new byte[2];
					if( false == _ReadExactly( bytSize, 0, 2 ) )
						break;

					short nSize = BitConverter.ToInt16( bytSize, 0 );
					if( nSize < nHeaderSize || nSize > DnProtocol.PACKET_MAXSIZE )
						break;

					byte[] bytPacket = new byte[nSize];
					Buffer.BlockCopy( bytSize, 0, bytPacket, 0, 2 );
					if( false == _ReadExactly( bytPacket, 2, nSize - 2 ) )
						break;

					PacketHeader kHeader = new PacketHeader( bytPacket, 0 );
					GameRequest kRequest = new GameRequest();
					kRequest.MainCommand = kHeader.m_nMainCommand;
					kRequest.SubCommand = kHeader.m_nSubCommand;
					kRequest.Payload = new byte[nSize - nHeaderSize];
					Buffer.BlockCopy( bytPacket, nHeaderSize, kRequest.Payload, 0, kRequest.Payload.Length );
					kRequest.Connection = this;

					byte[] bytReply;
					lock( m_kState.SyncRoot )
					{
						// A session that has ended (LOGOUT on the web, run out) no longer counts.
						if( Session != null && m_kState.FindSession( Session.Key ) != Session )
							Session = null;
						kRequest.Session = Session;
						bytReply = m_kCommands.Dispatch( kRequest, Name );
					}

					Send( bytReply );
					if( kRequest.CloseConnection )
						break;
				}
			}
			catch( IOException )
			{
			}
			catch( SocketException )
			{
			}
			catch( ObjectDisposedException )
			{
			}
			finally
			{
				Close();
				// A player whose game-server socket is gone has left the game: the session it logged in
				// with ends (unless another socket has taken it over).
				lock( m_kState.SyncRoot )
				{
					if( Session != null && Session.Connection == this )
					{
						Session.Connection = null;
						m_kState.CloseSession( Session );
					}
					Session = null;
				}
				if( m_kOnClosed != null )
					m_kOnClosed( this );
			}
		}

		private bool _ReadExactly( byte[] bytBuffer, int nOffset, int nCount )
		{
			while( nCount > 0 )
			{
				int nRead = m_kStream.Read( bytBuffer, nOffset, nCount );
				if( nRead <= 0 )
					return false;
				nOffset += nRead;
				nCount -= nRead;
			}
			return true;
		}
	}
}
