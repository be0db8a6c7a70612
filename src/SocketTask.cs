/// <summary>
/// The task of item sockets and gems.
/// </summary>
public class SocketTask : Task<SocketTask>
{
	public SocketTask()
	{
		Instance = this;
	}
}
