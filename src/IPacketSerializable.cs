/// <summary>
/// A packet class that writes and reads its own bytes instead of being written field by field by
/// PmPacketConverter.
/// </summary>
public interface IPacketSerializable
{
	void PacketSerialize( PacketSerializer kSerializer );
	void PacketDeserialize( PacketDeserializer kDeserializer );
}
