/// <summary>
/// Marks the handler of a packet of the main command GO_Command; the argument is its sub command.
/// </summary>
public class DnRPC_GOCommandAttribute : DnRPCAttribute
{
	public DnRPC_GOCommandAttribute( DnProtocol.eSubCommand_GO_Command eSubCommand )
		: base( DnProtocol.eMainCommand.GO_Command, (byte)eSubCommand )
	{
	}
}
