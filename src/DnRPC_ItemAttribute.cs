/// <summary>
/// Marks the handler of a packet of the main command Item; the argument is its sub command.
/// </summary>
public class DnRPC_ItemAttribute : DnRPCAttribute
{
	public DnRPC_ItemAttribute( DnProtocol.eSubCommand_Item eSubCommand )
		: base( DnProtocol.eMainCommand.Item, (byte)eSubCommand )
	{
	}
}
