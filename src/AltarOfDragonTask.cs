using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of the altar of the dragon: the stage the player has reached and how many rivals were
/// searched for, as the server keeps them; the party of up to five own characters that the player
/// takes in (memberList, by slot 1 to 5); and, at the altar, the rivals that the search found and
/// the two characters chosen to fight next. Entering (ALTAR_ENTER) pays for the party and takes
/// the player to the altar, whose state machine the village's starts ("ALTAROFDRAGON").
/// </summary>
public class AltarOfDragonTask : Task<AltarOfDragonTask>, IDnNetMsg, IDnNetMsgWorker
{
	// The party's slots.
	public const int MAX_MEMBER = 5;

	// A search for rivals costs gold for the first REFIND_GOLD_COUNT searches and cash after.
	public readonly int REFIND_GOLD_COUNT = 3;
	public readonly int REFIND_GOLD_COST = 1000;
	public readonly int REFIND_CASH_COST = 10;

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public byte CurrentStage { get; private set; }
	public short CharacterFindCount { get; private set; }

	/// <summary>
	/// The party's characters by slot (index 0 is slot 1); 0 for an empty slot.
	/// </summary>
	public long[] memberList = new long[MAX_MEMBER];

	// The party's actors at the altar, and the rivals found there: their actors, what the server
	// told of each (by character), the accounts and the nicknames.
	public List<DnActor> myActorList = new List<DnActor>();
	public List<DnActor> enemyActorList = new List<DnActor>();
	public List<DnActorBaseNet> enemyActorBaseList = new List<DnActorBaseNet>();
	public Dictionary<long, long> enemyAcountDic = new Dictionary<long, long>();
	Dictionary<long, string> m_dicEnemyNickName = new Dictionary<long, string>();

	/// <summary>
	/// The two characters chosen for the next fight.
	/// </summary>
	public DnActor MyFightActor { get; private set; }
	public DnActor EnemyFightActor { get; private set; }

	/// <summary>
	/// The rewards of the last fight won.
	/// </summary>
	public DnItemNet[] ResultItems { get; private set; }

	/// <summary>
	/// The seconds spent fighting at the altar since the player came in.
	/// </summary>
	public float timeCount;

	public AltarOfDragonTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		CurrentStage = 1;
		CharacterFindCount = 0;
		memberList = new long[MAX_MEMBER];
		ClearAltar();
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	public override void Process()
	{
		if( DnMainFrame.sceneType == DnMainFrame.SceneType.altarofdragon && MyFightActor != null && EnemyFightActor != null )
			timeCount += Time.deltaTime;
	}

	/// <summary>
	/// The last stage of the altar (the altarstage table's greatest _Stage).
	/// </summary>
	public int MAXSTAGE
	{
		get
		{
			int nMax = 0;
			EtTable table = Singleton<DnTableMng>.Instance.GetTable( "altarstage" );
			if( table != null )
			{
				foreach( ITableHeader header in table.Values )
				{
					THaltarstage row = header as THaltarstage;
					if( row != null && row._Stage > nMax )
						nMax = row._Stage;
				}
			}
			return nMax;
		}
	}

	#region The party

	public bool IsEmptyMemberList()
	{
		return GetMemberListCount() == 0;
	}

	public int GetMemberListCount()
	{
		int nCount = 0;
		foreach( long nUnique in memberList )
		{
			if( nUnique != 0 )
				++nCount;
		}
		return nCount;
	}

	/// <summary>
	/// Whether slot nSlotIndex (1 to 5) is empty.
	/// </summary>
	public bool IsEmptyMemberFindIndex( int nSlotIndex )
	{
		if( nSlotIndex < 1 || nSlotIndex > memberList.Length )
			return true;
		return memberList[nSlotIndex - 1] == 0;
	}

	public bool IsMember( long nCharacterUnique )
	{
		return GetMemberIndex( nCharacterUnique ) > 0;
	}

	/// <summary>
	/// The slot (1 to 5) of the character; 0 when it is not in the party.
	/// </summary>
	public int GetMemberIndex( long nCharacterUnique )
	{
		if( nCharacterUnique == 0 )
			return 0;
		for( int i = 0; i < memberList.Length; ++i )
		{
			if( memberList[i] == nCharacterUnique )
				return i + 1;
		}
		return 0;
	}

	/// <summary>
	/// Puts the character in slot nSlotIndex (1 to 5); a character stands in one slot only, so it
	/// leaves the slot it stood in.
	/// </summary>
	public void InsertMemberList( int nSlotIndex, long nCharacterUnique )
	{
		if( nSlotIndex < 1 || nSlotIndex > memberList.Length )
			return;

		int nOld = GetMemberIndex( nCharacterUnique );
		if( nOld > 0 )
			memberList[nOld - 1] = 0;
		memberList[nSlotIndex - 1] = nCharacterUnique;
	}

	/// <summary>
	/// Empties slot nSlotIndex (1 to 5).
	/// </summary>
	public void DeleteMember( int nSlotIndex )
	{
		if( nSlotIndex < 1 || nSlotIndex > memberList.Length )
			return;
		memberList[nSlotIndex - 1] = 0;
	}

	#endregion

	#region The fight

	/// <summary>
	/// The nickname of the account whose character the rival is.
	/// </summary>
	public string GetEnermyNickName( long nCharacterUnique )
	{
		string strNickName;
		return m_dicEnemyNickName.TryGetValue( nCharacterUnique, out strNickName ) ? strNickName : string.Empty;
	}

	/// <summary>
	/// Chooses the player's character for the next fight.
	/// </summary>
	public void SetMyActor( DnActor kActor )
	{
		MyFightActor = kActor;
	}

	/// <summary>
	/// Chooses the rival of the next fight, and tells the server.
	/// </summary>
	public void SetEnermyActor( DnActor kActor )
	{
		EnemyFightActor = kActor;
		if( kActor == null )
			return;

		long nAccount;
		enemyAcountDic.TryGetValue( kActor.UniqueID, out nAccount );

		DnReqCharAltarSelectChar kRequest = new DnReqCharAltarSelectChar();
		kRequest.m_nAccountUnique = nAccount;
		kRequest.m_nCharacterUnique = kActor.UniqueID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.ALTAR_SELECT_CHAR, kRequest );
	}

	// Lets the altar's actors go.
	void ClearAltar()
	{
		foreach( DnActor actor in enemyActorList )
		{
			if( actor != null )
				Object.Destroy( actor.gameObject );
		}
		enemyActorList.Clear();
		enemyActorBaseList.Clear();
		enemyAcountDic.Clear();
		m_dicEnemyNickName.Clear();
		myActorList.Clear();
		MyFightActor = null;
		EnemyFightActor = null;
		timeCount = 0f;
	}

	#endregion

	#region Server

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
		// The login asks for it: a party chosen before (by another account) goes, and the rivals
		// it found.
		memberList = new long[MAX_MEMBER];
		ClearAltar();
	}

	/// <summary>
	/// Takes the party in: the server takes a ticket and the party's gold.
	/// </summary>
	public void OnReqEnterAltarOfDragon()
	{
		DnReqCharAltarEnter kRequest = new DnReqCharAltarEnter();
		kRequest.m_nCurrentTicketCount = Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.ALTAR_DRAGON );
		kRequest.m_nSelectCharacterCount = (byte)GetMemberListCount();
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.ALTAR_ENTER, kRequest );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_ENTER )]
	private void OnResAltarEnter( DnResCharAltarEnter kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
			return;
		}

		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		Task<TimeCountTask>.Instance.SetTimeCount( eTIME_COUNT.ALTAR_DRAGON, kResponse.m_nResultTicketCount, kResponse.m_nUpdateTicketTime );

		ClearAltar();
		foreach( long nUnique in memberList )
		{
			if( nUnique == 0 )
				continue;
			DnActor actor = CSmartList<DnActor>.FindFromUniqueID( nUnique );
			if( actor != null )
				myActorList.Add( actor );
		}

		if( Task<VillageTask>.Instance != null && Task<VillageTask>.Instance.currentFSM != null )
			Task<VillageTask>.Instance.currentFSM.SendEvent( "ALTAROFDRAGON" );
	}

	/// <summary>
	/// Takes the altar back to its first stage.
	/// </summary>
	public void OnReqAltarResetStage()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.ALTAR_RESET_STAGE );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_RESET_STAGE )]
	private void OnResAltarResetStage( DnResCharAltarResetStage kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		CurrentStage = 1;
		EtMessenger.Broadcast( "SetInitStageBtn", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	/// <summary>
	/// Searches for rivals; a search past the free ones costs (see REFIND_GOLD_COUNT).
	/// </summary>
	public void RequestAltarAutoMatch()
	{
		DnReqCharAltarAutoMatch kRequest = new DnReqCharAltarAutoMatch();
		kRequest.m_nFindCount = CharacterFindCount;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.ALTAR_AUTO_MATCH, kRequest );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_AUTO_MATCH )]
	private void OnResAltarAutoMatch( DnResCharAltarAutoMatch kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		Task<PlayerTask>.Instance.Inventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		CharacterFindCount = kResponse.m_nFindCount;

		foreach( DnActor actor in enemyActorList )
		{
			if( actor != null )
				Object.Destroy( actor.gameObject );
		}
		enemyActorList.Clear();
		enemyActorBaseList.Clear();
		enemyAcountDic.Clear();
		m_dicEnemyNickName.Clear();
		EnemyFightActor = null;

		foreach( AltarInfo info in kResponse.m_arAltarInfo )
		{
			if( info == null || info.m_kActorBaseNet == null )
				continue;

			long nUnique = info.m_kActorBaseNet.CharacterUnique;
			enemyActorBaseList.Add( info.m_kActorBaseNet );
			enemyAcountDic[nUnique] = info.m_nAccountUnique;
			m_dicEnemyNickName[nUnique] = NetworkUtility.CharToString( info.m_szNickName );

			DnActor actor = info.m_kActorBaseNet.MakeActor( EtActionBase.USE_ELENEMT.Common );
			if( actor != null )
			{
				actor.gameObject.SetActive( false );
				enemyActorList.Add( actor );
			}
		}
	}

	/// <summary>
	/// Tells the server how the fight of the current stage ended.
	/// </summary>
	public void RequestAltarResult( bool bWin )
	{
		long nAccount = 0;
		if( EnemyFightActor != null )
			enemyAcountDic.TryGetValue( EnemyFightActor.UniqueID, out nAccount );

		DnReqCharAltarResult kRequest = new DnReqCharAltarResult();
		kRequest.m_nAltarResult = (byte)( bWin ? ePVP_RESULT.WIN : ePVP_RESULT.LOSE );
		kRequest.m_nAccountUnique = nAccount;
		kRequest.m_nCurrentStage = CurrentStage;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.ALTAR_RESULT, kRequest );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_RESULT )]
	private void OnResAltarResult( DnResCharAltarResult kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		CurrentStage = kResponse.m_nCurrentStage;
		ResultItems = kResponse.m_kItems;
		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		kInventory.SetStar( (short)kResponse.m_nResultStar );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, (short)kResponse.m_nResultKey );
		foreach( DnItemNet kItem in kResponse.m_kItems )
		{
			if( kItem != null )
				kInventory.SetItem( kItem );
		}

		EtMessenger.Broadcast( "SetInitStageBtn", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	#endregion
}
