/// <summary>
/// The task of the dungeon's triggers; trigger packets relayed through the server reach it.
/// </summary>
public class TriggerTask : Task<TriggerTask>, IDnNetMsg
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public TriggerTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}
}
