/// <summary>
/// Something that net messages are handed to: its DnRPC_* methods, through its operator.
/// </summary>
public interface IDnNetMsg
{
	DnNetMsgOperator NetMsgOperator { get; }
}
