/// <summary>
/// The task of the tutorial.
/// </summary>
public class TutorialTask : Task<TutorialTask>
{
	public TutorialTask()
	{
		Instance = this;
	}
}
