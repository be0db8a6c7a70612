/// <summary>
/// Marks the handler of a packet of the main command GameServer; the argument is its sub command.
/// </summary>
public class DnRPC_GameServerAttribute : DnRPCAttribute
{
	public DnRPC_GameServerAttribute( DnProtocol.eSubCommand_GameServer eSubCommand )
		: base( DnProtocol.eMainCommand.GameServer, (byte)eSubCommand )
	{
	}
}
