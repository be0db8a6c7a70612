/// <summary>
/// Marks the handler of a packet of the main command DragonRoad; the argument is its sub command.
/// </summary>
public class DnRPC_DragonRoadAttribute : DnRPCAttribute
{
	public DnRPC_DragonRoadAttribute( DnProtocol.eSubCommand_DragonRoad eSubCommand )
		: base( DnProtocol.eMainCommand.DragonRoad, (byte)eSubCommand )
	{
	}
}
