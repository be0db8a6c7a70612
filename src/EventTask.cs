/// <summary>
/// The task of the events.
/// </summary>
public class EventTask : Task<EventTask>
{
	public EventTask()
	{
		Instance = this;
	}
}
