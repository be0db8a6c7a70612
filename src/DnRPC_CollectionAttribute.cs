/// <summary>
/// Marks the handler of a packet of the main command Collection; the argument is its sub command.
/// </summary>
public class DnRPC_CollectionAttribute : DnRPCAttribute
{
	public DnRPC_CollectionAttribute( DnProtocol.eSubCommand_Collection eSubCommand )
		: base( DnProtocol.eMainCommand.Collection, (byte)eSubCommand )
	{
	}
}
