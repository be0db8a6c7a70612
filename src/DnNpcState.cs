/// <summary>
/// The state of a worker NPC of the village: whether it works, and on which growing element of
/// which nourish structure (SubordinationElement, SubordinationNourishClassID, the "farmelement"
/// row) while it does.
/// </summary>
public class DnNpcState : DnActorState
{
	public enum NpcState
	{
		Idle,
		Working,
	}

	public NpcState npcState = NpcState.Idle;
	public Grow_Element SubordinationElement;
	public int SubordinationNourishClassID;
}
