// Stand-in for the game server's socket: a TcpListener on 127.0.0.1 at the port that the LOGIN reply
// names, one SocketConnection a client.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public class SocketListener
	{
		private TcpListener m_kListener;
		private Thread m_kThread;
		private ServerState m_kState;
		private CommandTable m_kCommands;
		private List<SocketConnection> m_listConnections = new List<SocketConnection>();

		public SocketListener( ServerState kState, CommandTable kCommands )
		{
			m_kState = kState;
			m_kCommands = kCommands;
		}

		public int Port { get; private set; }

		public int ConnectionCount
		{
			get
			{
				lock( m_listConnections )
				{
					return m_listConnections.Count;
				}
			}
		}

		// Listens on the port (0: a free one, Port tells which).
		public void Start( int nPort )
		{
			m_kListener = new TcpListener( IPAddress.Loopback, nPort );
			m_kListener.Start();
			Port = ( (IPEndPoint)m_kListener.LocalEndpoint ).Port;

			m_kThread = new Thread( _AcceptLoop );
			m_kThread.IsBackground = true;
			m_kThread.Name = "GameServer socket " + Port;
			m_kThread.Start();
		}

		// Stops listening and closes every connection.
		public void Stop()
		{
			if( m_kListener == null )
				return;

			m_kListener.Stop();
			m_kThread.Join();
			m_kListener = null;

			List<SocketConnection> listConnections;
			lock( m_listConnections )
			{
				listConnections = new List<SocketConnection>( m_listConnections );
			}
			foreach( SocketConnection kConnection in listConnections )
				kConnection.Close();
		}

		private void _AcceptLoop()
		{
			while( true )
			{
				TcpClient kClient;
				try
				{
					kClient = m_kListener.AcceptTcpClient();
				}
				catch( SocketException )
				{
					break;
				}
				catch( ObjectDisposedException )
				{
					break;
				}
				catch( InvalidOperationException )
				{
					break;
				}

				SocketConnection kConnection;
				try
				{
					kConnection = new SocketConnection( kClient, m_kState, m_kCommands, _OnClosed );
				}
				catch( Exception )
				{
					// Gone before it could be set up.
					kClient.Close();
					continue;
				}
				lock( m_listConnections )
				{
					m_listConnections.Add( kConnection );
				}
				kConnection.Start();
			}
		}

		private void _OnClosed( SocketConnection kConnection )
		{
			lock( m_listConnections )
			{
				m_listConnections.Remove( kConnection );
			}
		}
	}
}
