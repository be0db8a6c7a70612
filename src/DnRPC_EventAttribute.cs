/// <summary>
/// Marks the handler of a packet of the main command Event; the argument is its sub command.
/// </summary>
public class DnRPC_EventAttribute : DnRPCAttribute
{
	public DnRPC_EventAttribute( DnProtocol.eSubCommand_Event eSubCommand )
		: base( DnProtocol.eMainCommand.Event, (byte)eSubCommand )
	{
	}
}
