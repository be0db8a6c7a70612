using System.Collections.Generic;

/// <summary>
/// The task of PvP matches: the characters the player has put in its tag team (by slot), and, in
/// the match, the fighters of each side in the order they fight (the first of a list is the one in
/// the arena; a fighter that falls leaves its list), the rival's nickname, and whether the match is
/// a tag match or a single fight (the auto match, or a friend's character).
/// A match asked for (TAG_MATCH, AUTO_MATCH) names the rival's account and characters; once the
/// rival's characters have come (CHAR_INFO, enemyActorBaseList, in the order they fight), the
/// village's state machine goes on to the PvP ("PVP").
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

	// The rival of the match asked for: its account and what the server told of its characters;
	// the player's fighters, by character unique, in the order they fight.
	public long enemyAccountUnique;
	public List<DnActorBaseNet> enemyActorBaseList = new List<DnActorBaseNet>();
	public List<long> myFighterUniqueIDs = new List<long>();
	// The rival's characters whose information has not come yet.
	List<long> m_listWaitEnemy = new List<long>();

	/// <summary>
	/// The reply to the last result that the player sent.
	/// </summary>
	public DnResCharPvpResult LastResult { get; private set; }

	/// <summary>
	/// The last page of the match log that came.
	/// </summary>
	public DnResCharPvpLog LastLog { get; private set; }

	// The accounts whose points were asked for, in the order asked (the replies come so).
	Queue<long> m_queueSyncAccount = new Queue<long>();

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
	/// Asks for a rival team for the tag team.
	/// </summary>
	public void RequestTagMatch()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.PVP_TAG_MATCH );
	}

	/// <summary>
	/// Asks for a rival for the current character.
	/// </summary>
	public void RequestAutoMatch()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.PVP_AUTO_MATCH );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_TAG_MATCH )]
	void OnResTagMatch( DnResCharPvpTagMatch kResponse )
	{
		if( !IsMatched( kResponse.m_nResult, kResponse.m_nPVPCount, kResponse.m_nPVPUpdateSeconds ) )
			return;
		isTagMatch = true;
		StartMatch( kResponse.m_nAccountUnique, kResponse.m_szNickName, kResponse.m_nTagMatchCharacters, playerTagMatchCharacterUniqueIDs );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_AUTO_MATCH )]
	void OnResAutoMatch( DnResCharPvpAutoMatch kResponse )
	{
		if( !IsMatched( kResponse.m_nResult, kResponse.m_nPVPCount, kResponse.m_nPVPUpdateSeconds ) )
			return;
		isTagMatch = false;
		StartMatch( kResponse.m_nAccountUnique, kResponse.m_szNickName, new long[] { kResponse.m_nCharacterUnique }, new long[] { Task<PlayerTask>.Instance.CurrentCharacterUnique } );
	}

	// A match reply: the tickets left, or the refusal shown.
	bool IsMatched( int nResult, short nTicket, int nUpdateSeconds )
	{
		if( nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
			return false;
		}
		Task<TimeCountTask>.Instance.SetTimeCount( eTIME_COUNT.PVP, nTicket, nUpdateSeconds );
		return true;
	}

	// Keeps the two sides and asks for the rival's characters.
	void StartMatch( long nAccountUnique, char[] szNickName, long[] arEnemy, long[] arMine )
	{
		ClearMatch();
		enemyAccountUnique = nAccountUnique;
		enemyNickName = NetworkUtility.CharToString( szNickName );
		foreach( long nUnique in arMine )
		{
			if( nUnique != 0 )
				myFighterUniqueIDs.Add( nUnique );
		}
		foreach( long nUnique in arEnemy )
		{
			if( nUnique == 0 )
				continue;
			m_listWaitEnemy.Add( nUnique );
			Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHAR_INFO, new DnReqCharInfo( nAccountUnique, nUnique ) );
		}
	}

	// A rival's character has come; with the last one the match begins.
	[DnRPC_Char( DnProtocol.eSubCommand_Char.CHAR_INFO )]
	void OnResCharInfo( PacketHelper kPacketHelper )
	{
		if( m_listWaitEnemy.Count == 0 )
			return;
		DnActorBaseNet kActor = kPacketHelper.GetPacket<DnActorBaseNet>();
		if( !m_listWaitEnemy.Remove( kActor.CharacterUnique ) )
			return;

		enemyActorBaseList.Add( kActor );
		if( m_listWaitEnemy.Count != 0 )
			return;
		MonoSingleton<UIManager>.instance.CloseUI( UIList.PvPMainMenuUI );
		if( Task<VillageTask>.Instance.currentFSM != null )
			Task<VillageTask>.Instance.currentFSM.SendEvent( "PVP" );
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
		if( HUD_PvPUI._IS_INSTANCED )
			HUD_PvPUI.Instance.SetRankPoint( kResponse.m_nTotalPoint, true );
	}

	/// <summary>
	/// Asks for an account's PvP points, which the match's panel shows on its side.
	/// </summary>
	public void RequestSyncPoint( long nAccountUnique )
	{
		DnReqPvpTagMatchSyncPoint kRequest = new DnReqPvpTagMatchSyncPoint();
		kRequest.m_nAccountUnique = nAccountUnique;
		m_queueSyncAccount.Enqueue( nAccountUnique );
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.PVP_SYNC_POINT, kRequest );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_SYNC_POINT )]
	void OnResSyncPoint( DnResPvpTagMatchSyncPoint kResponse )
	{
		long nAccountUnique = m_queueSyncAccount.Count > 0 ? m_queueSyncAccount.Dequeue() : 0;
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS || !HUD_PvPUI._IS_INSTANCED )
			return;
		HUD_PvPUI.Instance.SetRankPoint( kResponse.m_nPoint, nAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique );
	}

	/// <summary>
	/// Asks for a page (from 1) of the player's match log.
	/// </summary>
	public void RequestPvpLog( int nPage )
	{
		DnReqCharPvpLog kRequest = new DnReqCharPvpLog();
		kRequest.m_nRequestPage = nPage;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.PVP_LOG, kRequest );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_LOG )]
	void OnResPvpLog( DnResCharPvpLog kResponse )
	{
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
			LastLog = kResponse;
	}

	/// <summary>
	/// Lets the fighters of the match go, and its result.
	/// </summary>
	public void ClearMatch()
	{
		listMyActors.Clear();
		listEnemyActors.Clear();
		enemyNickName = string.Empty;
		enemyAccountUnique = 0;
		enemyActorBaseList.Clear();
		myFighterUniqueIDs.Clear();
		m_listWaitEnemy.Clear();
		LastResult = null;
	}
}
