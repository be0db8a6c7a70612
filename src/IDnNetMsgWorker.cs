/// <summary>
/// A receiver of every packet that arrives: PmNetworkManager hands each one to the operator of
/// each worker it holds (AddNetMsgWorker).
/// </summary>
public interface IDnNetMsgWorker
{
	DnNetMsgOperator NetMsgOperator { get; }
}
