/// <summary>
/// Marks the handler of a packet of the main command System; the argument is its sub command.
/// </summary>
public class DnRPC_SystemAttribute : DnRPCAttribute
{
	public DnRPC_SystemAttribute( DnProtocol.eSubCommand_System eSubCommand )
		: base( DnProtocol.eMainCommand.System, (byte)eSubCommand )
	{
	}
}
