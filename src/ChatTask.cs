/// <summary>
/// The task of the chat.
/// </summary>
public class ChatTask : Task<ChatTask>
{
	public ChatTask()
	{
		Instance = this;
	}
}
