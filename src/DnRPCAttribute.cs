using System;

/// <summary>
/// The base of the DnRPC_* attributes: it marks a method as the handler of the packets of one
/// main command and one sub command. Each DnRPC_* attribute fixes the main command and takes the
/// sub command of its own enum. DnNetMsgOperator finds the marked methods of its owner.
/// </summary>
[AttributeUsage( AttributeTargets.Method )]
public abstract class DnRPCAttribute : Attribute
{
	public byte MainCommand { get; private set; }
	public byte SubCommand { get; private set; }

	protected DnRPCAttribute( DnProtocol.eMainCommand eMainCommand, byte nSubCommand )
	{
		MainCommand = (byte)eMainCommand;
		SubCommand = nSubCommand;
	}
}
