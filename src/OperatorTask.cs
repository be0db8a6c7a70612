/// <summary>
/// The task of the operator settings of the UI.
/// </summary>
public class OperatorTask : Task<OperatorTask>
{
	public OperatorTask()
	{
		Instance = this;
	}
}
