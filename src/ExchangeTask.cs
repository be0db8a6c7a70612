/// <summary>
/// The task of the player exchange.
/// </summary>
public class ExchangeTask : Task<ExchangeTask>
{
	public ExchangeTask()
	{
		Instance = this;
	}
}
