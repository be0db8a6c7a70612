using System;

/// <summary>
/// The connection to the game server: what PmNetworkManager sees of it. Received bytes gather in
/// a RecvBuffer, which cuts them into packets (each led by its int16 size); Update, called on the
/// game's thread, hands every whole packet to the RecvMsgOperator. A subclass connects, sends and
/// receives.
/// </summary>
public abstract class PmNetwork
{
	// A keep-alive goes out when nothing was sent for this long.
	private const long STILL_ALIVE_INTERVAL_TICKS = 60L * 10000000L;
	private const int RECV_BUFFER_SIZE = 64 * 1024;

	protected RecvBuffer m_kRecvBuffer;
	private RecvMsgOperatorDelegate m_kRecvMsgOperator;
	private volatile NetworkDefine.eSessionState m_eSessionState = NetworkDefine.eSessionState.NONE;

	public int m_nTotalSentBytes = 0;
	protected int m_nTotalReceivedBytes = 0;

	// DateTime ticks at which the next keep-alive is due (PmNetworkManager.TCPStillAliveProcess).
	public long m_nStillAliveTicks = 0;

	protected PmNetwork()
	{
		NewRecvBuffer();
	}

	public RecvMsgOperatorDelegate RecvMsgOperator
	{
		set
		{
			m_kRecvMsgOperator = value;
			m_kRecvBuffer.RecvMsgOperator = value;
		}
	}

	// Each connection receives into a buffer of its own, so that nothing a closed connection still
	// receives reaches the next one. Update reads the newest.
	protected RecvBuffer NewRecvBuffer()
	{
		m_kRecvBuffer = new RecvBuffer( RECV_BUFFER_SIZE, DnProtocol.PACKET_MAXSIZE );
		if( m_kRecvMsgOperator != null )
			m_kRecvBuffer.RecvMsgOperator = m_kRecvMsgOperator;
		return m_kRecvBuffer;
	}

	public NetworkDefine.eSessionState CurrentSessionState
	{
		get { return m_eSessionState; }
		protected set { m_eSessionState = value; }
	}

	public bool IsConnected
	{
		get { return m_eSessionState == NetworkDefine.eSessionState.CONNECTED; }
	}

	public int TotalReceivedBytes
	{
		get { return m_nTotalReceivedBytes; }
	}

	public void StillAliveTimestamp()
	{
		m_nStillAliveTicks = DateTime.Now.Ticks + STILL_ALIVE_INTERVAL_TICKS;
	}

	// Hands out every whole packet received so far.
	public virtual void Update()
	{
		while( m_kRecvBuffer.PopPacket() )
		{
		}
	}

	public abstract bool ConnectToServer( string strIP, int nPort );
	public abstract void SendPacket( byte[] bytDatas, int nOffset, int nSize );
	public abstract void Shutdown();

	public virtual void Dispose()
	{
		Shutdown();
	}
}
