/// <summary>
/// The task of the altar of the dragon: the stage the player has reached and how many rivals were
/// searched for, as the server keeps them.
/// </summary>
public class AltarOfDragonTask : Task<AltarOfDragonTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public byte CurrentStage { get; private set; }
	public short CharacterFindCount { get; private set; }

	public AltarOfDragonTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public void RequestAltarInfo()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.ALTAR_INFO );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_INFO )]
	private void OnResAltarInfo( DnResCharAltarInfo kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		CurrentStage = kResponse.m_nCurrentStage;
		CharacterFindCount = kResponse.m_nCharacterFindCount;
	}
}
