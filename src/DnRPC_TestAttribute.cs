/// <summary>
/// Marks the handler of a packet of the main command Test; the argument is its sub command.
/// </summary>
public class DnRPC_TestAttribute : DnRPCAttribute
{
	public DnRPC_TestAttribute( DnProtocol.eSubCommand_Test eSubCommand )
		: base( DnProtocol.eMainCommand.Test, (byte)eSubCommand )
	{
	}
}
