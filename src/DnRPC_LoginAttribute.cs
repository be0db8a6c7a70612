/// <summary>
/// Marks the handler of a packet of the main command Login; the argument is its sub command.
/// </summary>
public class DnRPC_LoginAttribute : DnRPCAttribute
{
	public DnRPC_LoginAttribute( DnProtocol.eSubCommand_Login eSubCommand )
		: base( DnProtocol.eMainCommand.Login, (byte)eSubCommand )
	{
	}
}
