/// <summary>
/// Marks the handler of a packet of the main command Social; the argument is its sub command.
/// </summary>
public class DnRPC_SocialAttribute : DnRPCAttribute
{
	public DnRPC_SocialAttribute( DnProtocol.eSubCommand_Social eSubCommand )
		: base( DnProtocol.eMainCommand.Social, (byte)eSubCommand )
	{
	}
}
