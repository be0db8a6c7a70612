/// <summary>
/// An element (a "farmelement" row: a crop or a mineral) that a worker NPC grows on a nourish
/// structure until its end time. NONE stands for no element: a nourish that grows nothing.
/// </summary>
public class Grow_Element
{
	public static readonly Grow_Element NONE = new Grow_Element( null, 0, 0, 0 );

	public DnNourishBase ParentNourish { get; private set; }

	// The "farmelement" row.
	public int ElementID { get; private set; }

	// The worker NPC that grows it.
	public long WorkerNpcUnique { get; private set; }

	// When the work ends, in DnDate seconds.
	public int EndTime { get; private set; }

	public Grow_Element( DnNourishBase parentNourish, int nElementID, long nWorkerNpcUnique, int nEndTime )
	{
		ParentNourish = parentNourish;
		ElementID = nElementID;
		WorkerNpcUnique = nWorkerNpcUnique;
		EndTime = nEndTime;
	}
}
