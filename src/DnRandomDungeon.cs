/// <summary>
/// The dungeon being played, built from its blocks; dungeon packets relayed by the server reach it
/// once it is set up.
/// </summary>
public class DnRandomDungeon : Singleton<DnRandomDungeon>, IDnNetMsg
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public bool IsInitializeDungeon { get; private set; }

	private DnRandomDungeon()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
	}
}
