using System;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// A TCP connection to the game server. ConnectToServer connects and waits for the outcome; then
/// a thread of its own receives, one receive at a time, each into the free part of the connection's
/// RecvBuffer that ReadReserve names (IRecvBufferGetter), and ReadCompleted cuts what came into
/// packets. Update hands them out on the game's thread. Sends go out at once from the caller's
/// thread. A connection that the server closes, or that fails, goes to DISCONNECTED; Shutdown
/// closes it and goes back to NONE.
/// </summary>
public class PmAsyncNetwork : PmNetwork, IRecvBufferGetter
{
	private const int CONNECT_TIMEOUT_MS = 5000;
	private const int FULL_BUFFER_WAIT_MS = 10;

	private Socket m_kSocket;

	// The buffer of the connection being reserved and the part of it that may be filled; written by
	// RecvBufferGet while ReadReserve runs, under m_kReserveLocker.
	private object m_kReserveLocker = new object();
	private byte[] m_bytReserveBuffer;
	private int m_nReserveOffset;
	private int m_nReserveSize;

	public override bool ConnectToServer( string strIP, int nPort )
	{
		Shutdown();
		CurrentSessionState = NetworkDefine.eSessionState.CONNECTING;

		Socket kSocket = new Socket( SocketType.Stream, ProtocolType.Tcp );
		try
		{
			IAsyncResult kConnect = kSocket.BeginConnect( strIP, nPort, null, null );
			if( false == kConnect.AsyncWaitHandle.WaitOne( CONNECT_TIMEOUT_MS ) )
				throw new TimeoutException( string.Format( "no answer in {0} ms", CONNECT_TIMEOUT_MS ) );
			kSocket.EndConnect( kConnect );
			kSocket.NoDelay = true;
		}
		catch( Exception e )
		{
			Debug.LogWarning( string.Format( "PmAsyncNetwork : connect to {0}:{1} failed : {2}", strIP, nPort, e.Message ) );
			kSocket.Close();
			CurrentSessionState = NetworkDefine.eSessionState.CONNECT_FAILED;
			return false;
		}

		RecvBuffer kRecvBuffer = NewRecvBuffer();
		m_kSocket = kSocket;
		StillAliveTimestamp();
		CurrentSessionState = NetworkDefine.eSessionState.CONNECTED;

		Thread kThread = new Thread( () => _ReceiveLoop( kSocket, kRecvBuffer ) );
		kThread.IsBackground = true;
		kThread.Start();
		return true;
	}

	public override void SendPacket( byte[] bytDatas, int nOffset, int nSize )
	{
		Socket kSocket = m_kSocket;
		if( kSocket == null )
		{
			Debug.LogWarning( string.Format( "PmAsyncNetwork : not connected, {0} bytes not sent", nSize ) );
			return;
		}

		try
		{
			int nSent = 0;
			while( nSent < nSize )
				nSent += kSocket.Send( bytDatas, nOffset + nSent, nSize - nSent, SocketFlags.None );
		}
		catch( Exception e )
		{
			Debug.LogWarning( "PmAsyncNetwork : send failed : " + e.Message );
			_Lost( kSocket );
			return;
		}

		m_nTotalSentBytes += nSize;
		StillAliveTimestamp();
	}

	public override void Shutdown()
	{
		Socket kSocket = Interlocked.Exchange( ref m_kSocket, null );
		CurrentSessionState = NetworkDefine.eSessionState.NONE;
		if( kSocket != null )
			_Close( kSocket );
	}

	// RecvBuffer.RecvBufferGet hands over the buffer that receives go into.
	public void RecvBufferGet( byte[] bytBuffer, int nOffset, int nSize )
	{
		m_bytReserveBuffer = bytBuffer;
		m_nReserveOffset = nOffset;
		m_nReserveSize = nSize;
	}

	// ReadReserve names the free part that the next receive may fill.
	public void RecvBufferGet( int nOffset, int nSize )
	{
		m_nReserveOffset = nOffset;
		m_nReserveSize = nSize;
	}

	private void _ReceiveLoop( Socket kSocket, RecvBuffer kRecvBuffer )
	{
		try
		{
			byte[] bytBuffer;
			lock( m_kReserveLocker )
			{
				kRecvBuffer.RecvBufferGet( this );
				bytBuffer = m_bytReserveBuffer;
			}

			while( kSocket == m_kSocket )
			{
				bool bReserved;
				int nOffset;
				int nSize;
				lock( m_kReserveLocker )
				{
					bReserved = kRecvBuffer.ReadReserve( this );
					nOffset = m_nReserveOffset;
					nSize = m_nReserveSize;
				}

				if( false == bReserved )
				{
					// The buffer is full of packets that Update has not handed out yet: let the
					// reservation go and try again once there is room.
					kRecvBuffer.ReadCompleted( 0 );
					Thread.Sleep( FULL_BUFFER_WAIT_MS );
					continue;
				}

				int nReceived = kSocket.Receive( bytBuffer, nOffset, nSize, SocketFlags.None );
				if( nReceived <= 0 )
					break;

				Interlocked.Add( ref m_nTotalReceivedBytes, nReceived );
				kRecvBuffer.ReadCompleted( nReceived );
			}
		}
		catch( Exception e )
		{
			if( kSocket == m_kSocket )
				Debug.LogWarning( "PmAsyncNetwork : receive failed : " + e.Message );
		}

		_Lost( kSocket );
	}

	// The connection ended without Shutdown: closed by the server, or failed.
	private void _Lost( Socket kSocket )
	{
		if( Interlocked.CompareExchange( ref m_kSocket, null, kSocket ) != kSocket )
			return;

		CurrentSessionState = NetworkDefine.eSessionState.DISCONNECTED;
		_Close( kSocket );
	}

	private static void _Close( Socket kSocket )
	{
		try
		{
			kSocket.Shutdown( SocketShutdown.Both );
		}
		catch( Exception )
		{
		}
		kSocket.Close();
	}
}
