/// <summary>
/// Marks the handler of a packet of the main command Security; the argument is its sub command.
/// </summary>
public class DnRPC_SecurityAttribute : DnRPCAttribute
{
	public DnRPC_SecurityAttribute( DnProtocol.eSubCommand_Security eSubCommand )
		: base( DnProtocol.eMainCommand.Security, (byte)eSubCommand )
	{
	}
}
