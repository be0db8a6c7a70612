using System.Collections.Generic;

/// <summary>
/// Holds the game's tasks and runs them every frame from DnMainFrame. A task that handles packets
/// (IDnNetMsgWorker) is registered with PmNetworkManager when it is added; it removes itself in its
/// Destroy.
/// </summary>
public class TaskManager : Singleton<TaskManager>
{
	private List<Task> m_listTask = new List<Task>();

	private TaskManager()
	{
	}

	public void Initialize()
	{
		m_listTask.Clear();
	}

	public void AddTask( Task task )
	{
		m_listTask.Add( task );
		IDnNetMsgWorker worker = task as IDnNetMsgWorker;
		if( worker != null )
			Singleton<PmNetworkManager>.Instance.AddNetMsgWorker( worker );
		task.Initialize();
		Debug.Log( "AddTask : " + task.GetType().Name );
	}

	public T GetTask<T>() where T : Task<T>
	{
		foreach( Task task in m_listTask )
		{
			if( task is T )
				return (T)task;
		}
		return null;
	}

	public void RemoveTask<T>() where T : Task<T>
	{
		T task = GetTask<T>();
		if( task == null )
			return;
		task.Destroy();
		m_listTask.Remove( task );
		if( Task<T>.Instance == task )
			Task<T>.Instance = null;
	}

	public void Process()
	{
		foreach( Task task in m_listTask.ToArray() )
			task.Process();
	}

	public void Uninitialize()
	{
		foreach( Task task in m_listTask.ToArray() )
			task.Destroy();
		m_listTask.Clear();
	}
}
