/// <summary>
/// An NPC of the village, a worker for the buildings: a DnActor with an NPC state (DnNpcState).
/// </summary>
public class DnNpc : DnActor
{
}
