/// <summary>
/// The task of automatic battle.
/// </summary>
public class AiBattleTask : Task<AiBattleTask>
{
	public AiBattleTask()
	{
		Instance = this;
	}
}
