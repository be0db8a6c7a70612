/// <summary>
/// Marks the handler of a packet of the main command Character; the argument is its sub command.
/// </summary>
public class DnRPC_CharAttribute : DnRPCAttribute
{
	public DnRPC_CharAttribute( DnProtocol.eSubCommand_Char eSubCommand )
		: base( DnProtocol.eMainCommand.Character, (byte)eSubCommand )
	{
	}
}
