/// <summary>
/// A monster: a DnActor with the state of its "monster" row (DnMonsterState) and an AI, made by
/// DnActor.CreateMonsterActor.
/// </summary>
public class DnMonsterActor : DnActor
{
	public MAAiReceiver aiReceiver
	{
		get { return GetComponent<MAAiReceiver>(); }
	}
}
