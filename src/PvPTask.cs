using System.Collections.Generic;

/// <summary>
/// The task of PvP matches: the characters the player has put in its tag team (by slot), and, in
/// the match, the fighters of each side in the order they fight (the first of a list is the one in
/// the arena; a fighter that falls leaves its list), the rival's nickname, and whether the match is
/// a tag match or a single fight against a friend's character.
/// </summary>
public class PvPTask : Task<PvPTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	// The characters chosen for a tag match, by character unique; 0 for an empty slot.
	public long[] playerTagMatchCharacterUniqueIDs = new long[PvPUtil.PVP_TAG_MEMBER_COUNT];

	public bool isTagMatch = true;
	public string enemyNickName = string.Empty;
	public List<DnPlayerActor> listMyActors = new List<DnPlayerActor>();
	public List<DnPlayerActor> listEnemyActors = new List<DnPlayerActor>();

	/// <summary>
	/// The reply to the last result that the player sent.
	/// </summary>
	public DnResCharPvpResult LastResult { get; private set; }

	public PvPTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	/// <summary>
	/// Puts the character in tag slot nIndex (1 to 3); character 0 empties the slot.
	/// </summary>
	public void RequestPVPAddChar( long nCharacterUnique, byte nIndex )
	{
		DnReqCharPVPAddChar kRequest = new DnReqCharPVPAddChar();
		kRequest.m_nIndex = nIndex;
		kRequest.m_nCharacterUnique = nCharacterUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.PVP_ADD_CHAR, kRequest );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_ADD_CHAR )]
	void OnResPVPAddChar( DnResCharPVPAddChar kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
			return;
		}

		int nSlot = kResponse.m_nIndex - 1;
		if( nSlot < 0 || nSlot >= playerTagMatchCharacterUniqueIDs.Length )
			return;

		// A character stands in one slot only.
		if( kResponse.m_nCharacterUnique != 0 )
		{
			for( int i = 0; i < playerTagMatchCharacterUniqueIDs.Length; ++i )
			{
				if( playerTagMatchCharacterUniqueIDs[i] == kResponse.m_nCharacterUnique )
					playerTagMatchCharacterUniqueIDs[i] = 0;
			}
		}
		playerTagMatchCharacterUniqueIDs[nSlot] = kResponse.m_nCharacterUnique;

		if( PvPMainMenuUI.Instance != null )
			PvPMainMenuUI.Instance.RefreshSlots();
	}

	/// <summary>
	/// Tells the server how the match ended.
	/// </summary>
	public void RequestPvPResult( ePVP_RESULT eResult )
	{
		DnReqCharPvpResult kRequest = new DnReqCharPvpResult();
		kRequest.m_nPvpResult = (byte)eResult;
		kRequest.m_bPvPMode = isTagMatch;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.PVP_RESULT, kRequest );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_RESULT )]
	void OnResPvpResult( DnResCharPvpResult kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		LastResult = kResponse;
		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.PVP, kResponse.m_nCurrentTicketCnt );
	}

	/// <summary>
	/// Lets the fighters of the match go.
	/// </summary>
	public void ClearMatch()
	{
		listMyActors.Clear();
		listEnemyActors.Clear();
		enemyNickName = string.Empty;
	}
}
