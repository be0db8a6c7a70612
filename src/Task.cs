/// <summary>
/// The base of the game's tasks: TaskManager holds them, initializes each when it is added, runs
/// Process every frame and calls Destroy when it removes it.
/// </summary>
public abstract class Task
{
	public virtual void Initialize()
	{
	}

	public virtual void Process()
	{
	}

	public virtual void Destroy()
	{
	}
}
