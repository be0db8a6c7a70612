/// <summary>
/// The task of the cut scenes.
/// </summary>
public class CutsceneTask : Task<CutsceneTask>
{
	public CutsceneTask()
	{
		Instance = this;
	}
}
