/// <summary>
/// Collects the bytes that an IPacketSerializable writes for itself.
/// </summary>
public class PacketSerializer
{
	private PmBytesList m_kBytes = new PmBytesList( 128 );

	public byte[] GetBytes()
	{
		return m_kBytes.GetByteArray();
	}
}
