/// <summary>
/// Marks the handler of a packet of the main command Search; the argument is its sub command.
/// </summary>
public class DnRPC_SearchAttribute : DnRPCAttribute
{
	public DnRPC_SearchAttribute( DnProtocol.eSubCommand_Search eSubCommand )
		: base( DnProtocol.eMainCommand.Search, (byte)eSubCommand )
	{
	}
}
