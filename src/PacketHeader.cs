using System;

/// <summary>
/// The 4 bytes in front of every packet, little-endian, in the order of the fields below:
/// m_nSize (int16, the whole packet with these 4 bytes), m_nMainCommand, m_nSubCommand.
/// PmPacketConverter writes the header as it writes any packet class, field by field.
/// </summary>
public class PacketHeader
{
	private const int HEADER_SIZE = 4;

	public short	m_nSize;
	public byte		m_nMainCommand;
	public byte		m_nSubCommand;

	public PacketHeader( short nSize, byte nMainCommand, byte nSubCommand )
	{
		m_nSize = nSize;
		m_nMainCommand = nMainCommand;
		m_nSubCommand = nSubCommand;
	}

	// Reads the header of the packet that starts at nStart.
	public PacketHeader( byte[] bytDatas, int nStart )
	{
		m_nSize = BitConverter.ToInt16( bytDatas, nStart );
		m_nMainCommand = bytDatas[nStart + 2];
		m_nSubCommand = bytDatas[nStart + 3];
	}

	// The size of a packet whose body is nBodySize bytes long.
	public static short CalcSize( int nBodySize )
	{
		return (short)( nBodySize + HEADER_SIZE );
	}
}
