/*
 * Appends byte arrays end to end into one buffer and returns a copy of only the bytes written, so
 * later appends never change a returned array.
 */
using System;

/// <summary>
/// A growing byte buffer that a packet is written into.
/// </summary>
public class PmBytesList
{
	private byte[] m_bytBuffer;
	private int m_nCount;

	public PmBytesList( int nCapacity )
	{
		m_bytBuffer = new byte[Math.Max( nCapacity, 1 )];
		m_nCount = 0;
	}

	public void Append( byte[] bytDatas )
	{
		if( m_nCount + bytDatas.Length > m_bytBuffer.Length )
			Array.Resize( ref m_bytBuffer, Math.Max( m_bytBuffer.Length * 2, m_nCount + bytDatas.Length ) );

		Buffer.BlockCopy( bytDatas, 0, m_bytBuffer, m_nCount, bytDatas.Length );
		m_nCount += bytDatas.Length;
	}

	public byte[] GetByteArray()
	{
		byte[] bytResult = new byte[m_nCount];
		Buffer.BlockCopy( m_bytBuffer, 0, bytResult, 0, m_nCount );
		return bytResult;
	}
}
