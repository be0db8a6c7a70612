/// <summary>
/// Marks the handler of a packet of the main command Village; the argument is its sub command.
/// </summary>
public class DnRPC_VillageAttribute : DnRPCAttribute
{
	public DnRPC_VillageAttribute( DnProtocol.eSubCommand_Village eSubCommand )
		: base( DnProtocol.eMainCommand.Village, (byte)eSubCommand )
	{
	}
}
