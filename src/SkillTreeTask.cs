/// <summary>
/// The task of the skill tree: which of the skill slots the local character's level has opened.
/// The slots are those of SkillTreeController, in order: the default attack, the tumble and the
/// three skills.
/// </summary>
public class SkillTreeTask : Task<SkillTreeTask>
{
	// The character level that opens each slot.
	private static readonly int[] SLOT_LEVEL_LIMIT = { 1, 1, 1, 10, 20 };

	public SkillTreeTask()
	{
		Instance = this;
	}

	public static int GetLevelLimit( int nSlot )
	{
		if( nSlot < 0 || nSlot >= SLOT_LEVEL_LIMIT.Length )
			return 0;
		return SLOT_LEVEL_LIMIT[nSlot];
	}

	public static bool IsEnableSlot( int nSlot )
	{
		if( DnActor.s_LocalActor == null || DnActor.s_LocalActor.State == null )
			return false;
		return DnActor.s_LocalActor.State.Level >= GetLevelLimit( nSlot );
	}
}
