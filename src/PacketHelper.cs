/// <summary>
/// One received packet while it is handed to the net message workers: the buffer it lies in, its
/// header, and a read cursor (m_nStartIndex) that starts behind the header and moves on as the
/// handlers' parameters are read from it.
/// </summary>
public class PacketHelper
{
	public PacketHeader	m_packetHeader;
	public byte[]		m_bytDatas;
	public int			m_nStartIndex;

	private int m_nPacketStart;

	public byte SubCommand
	{
		get { return m_packetHeader.m_nSubCommand; }
	}

	public void ReSet( byte[] bytDatas, int nPacketStart, PacketHeader kHeader )
	{
		m_bytDatas = bytDatas;
		m_nPacketStart = nPacketStart;
		m_packetHeader = kHeader;
		MoveToFirstPacket();
	}

	// Back to the first byte behind the header.
	public void MoveToFirstPacket()
	{
		m_nStartIndex = m_nPacketStart + PacketHeader.CalcSize( 0 );
	}

	public void AddReadSize( int nReadSize )
	{
		m_nStartIndex += nReadSize;
	}

	// Reads the next T at the cursor and moves the cursor behind it.
	public T GetPacket<T>()
	{
		int nReadLength = 0;
		T kPacket = Singleton<PmPacketConverter>.Instance.BytesToPacket<T>( m_bytDatas, m_nStartIndex, ref nReadLength );
		AddReadSize( nReadLength );
		return kPacket;
	}

	// The whole packet, header included.
	public byte[] ToArray()
	{
		byte[] bytPacket = new byte[m_packetHeader.m_nSize];
		System.Buffer.BlockCopy( m_bytDatas, m_nPacketStart, bytPacket, 0, bytPacket.Length );
		return bytPacket;
	}
}
