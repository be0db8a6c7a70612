/// <summary>
/// The task of the dungeon the player is in: which dungeon the server made for the run, and its
/// result when the run ends.
/// </summary>
public class DungeonTask : Task<DungeonTask>
{
	// The dungeon the server made for the current run; 0 when no run waits for its result.
	private int m_nDungeonUnique;

	public DungeonTask()
	{
		Instance = this;
	}

	public override void Initialize()
	{
		m_nDungeonUnique = 0;
	}

	// Sends the result of the current run. At login (bLogin) this settles a run that was left
	// unfinished; with no run waiting there is nothing to send.
	public void RequestDungeonResult( bool bLogin, eDUNGEON_RESULT eResult )
	{
		if( m_nDungeonUnique == 0 )
			return;

		DnReqSystemDungeonResult kRequest = new DnReqSystemDungeonResult();
		kRequest.m_nCharacterUnique = Task<PlayerTask>.Instance.CurrentCharacterUnique;
		kRequest.m_nDungeonUnique = m_nDungeonUnique;
		kRequest.m_nDungeonResult = (byte)( eResult == eDUNGEON_RESULT.CLEAR ? 0 : 1 );
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.DUNGEON_RESULT, kRequest );
		m_nDungeonUnique = 0;
	}
}
