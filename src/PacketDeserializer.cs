/// <summary>
/// Where an IPacketSerializable reads itself from: the packet being handed out, at its read cursor.
/// </summary>
public class PacketDeserializer
{
	private PacketHelper m_kPacketHelper;

	public PacketDeserializer( PacketHelper kPacketHelper )
	{
		m_kPacketHelper = kPacketHelper;
	}
}
