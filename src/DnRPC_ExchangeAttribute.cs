/// <summary>
/// Marks the handler of a packet of the main command Exchange; the argument is its sub command.
/// </summary>
public class DnRPC_ExchangeAttribute : DnRPCAttribute
{
	public DnRPC_ExchangeAttribute( DnProtocol.eSubCommand_Exchange eSubCommand )
		: base( DnProtocol.eMainCommand.Exchange, (byte)eSubCommand )
	{
	}
}
