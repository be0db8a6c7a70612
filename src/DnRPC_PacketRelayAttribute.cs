/// <summary>
/// Marks the handler of a packet of the main command Packet_Relay; the argument is its sub command.
/// </summary>
public class DnRPC_PacketRelayAttribute : DnRPCAttribute
{
	public DnRPC_PacketRelayAttribute( DnProtocol.eSubCommand_Packet_Relay eSubCommand )
		: base( DnProtocol.eMainCommand.Packet_Relay, (byte)eSubCommand )
	{
	}
}
