using System.Collections.Generic;

/// <summary>
/// The task of the dragon road: a road (a preset, THdragonroadpreset) of stages played one after
/// another (THdragonroadstage, by _PresetID and _Stage). It keeps the road and the stage reached as
/// the server told; a stage is started (START) and ended (END), and the end of a cleared stage
/// opens its reward box, after which the next stage's reward shows (DL_NextStageRewardViewUI).
/// The login tells the road and the stage reached. A cleared stage's random reward comes as a
/// letter (RANDOM_REWARD); at the road's end the road is reset (RESET) for a new one.
/// </summary>
public class DragonRoadTask : Task<DragonRoadTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	/// <summary>
	/// The road and the number of its last stage cleared (0 before the first).
	/// </summary>
	public int PresetID { get; private set; }
	public int StageNum { get; private set; }

	/// <summary>
	/// The stage being played (a THdragonroadstage row); 0 while none is.
	/// </summary>
	public int CurrentStageTableID { get; private set; }

	public DragonRoadTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		PresetID = 0;
		StageNum = 0;
		CurrentStageTableID = 0;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	[DnRPC_Login( DnProtocol.eSubCommand_Login.LOGIN )]
	void OnResLogin( DnResLoginLogin kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		PresetID = kResponse.m_nDragonRoad_PresetID;
		StageNum = kResponse.m_nDragonRoad_Stage;
		CurrentStageTableID = 0;
	}

	/// <summary>
	/// The stage nStage of road nPresetID; null when the road has no such stage.
	/// </summary>
	public THdragonroadstage GetStage( int nPresetID, int nStage )
	{
		foreach( ITableHeader header in Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dragonroadstage", "_PresetID", nPresetID, false, false ) ?? new List<ITableHeader>() )
		{
			THdragonroadstage row = header as THdragonroadstage;
			if( row != null && row._Stage == nStage )
				return row;
		}
		return null;
	}

	/// <summary>
	/// Starts the stage nStageTableID of the road.
	/// </summary>
	public void RequestDragonRoadStart( int nStageTableID )
	{
		CurrentStageTableID = nStageTableID;

		DnReqDragonRoadStart kRequest = new DnReqDragonRoadStart();
		kRequest.m_nAccountID = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_nTableID = nStageTableID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketDragonRoad( DnProtocol.eSubCommand_DragonRoad.START, kRequest );
	}

	[DnRPC_DragonRoad( DnProtocol.eSubCommand_DragonRoad.START )]
	void OnResDragonRoadStart( DnResDragonRoadStart kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			CurrentStageTableID = 0;
			// On the road, the player leaves it for the village.
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ), MessageBoxUI.MessageBoxType.OK, LeaveRoad );
			return;
		}

		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, (short)kResponse.m_nCurrentKeyCount );

		THdragonroadstage kStage = Singleton<DnTableMng>.Instance.GetItem<THdragonroadstage>( CurrentStageTableID, false );
		if( kStage != null )
			PresetID = kStage._PresetID;

		// The road's state machine plays the stage; from the village, the village's takes the
		// player to the road.
		if( DnMainFrame.sceneType == DnMainFrame.SceneType.dragonroad )
			Task<DungeonTask>.Instance.dungeonFSM.SendEvent( "NEXT" );
		else if( Task<VillageTask>.Instance.currentFSM != null )
			Task<VillageTask>.Instance.currentFSM.SendEvent( "DRAGONROAD" );
	}

	void LeaveRoad( MessageBoxUI.MessageBoxReturnType eReturnType, object objParam )
	{
		if( DnMainFrame.sceneType == DnMainFrame.SceneType.dragonroad )
			Task<DungeonTask>.Instance.dungeonFSM.SendEvent( "VILLAGE" );
	}

	/// <summary>
	/// Ends the stage being played; bCompleted when it was cleared.
	/// </summary>
	public void RequestDragonRoadEnd( bool bCompleted )
	{
		DnReqDragonRoadEnd kRequest = new DnReqDragonRoadEnd();
		kRequest.m_nAccountID = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_nTableID = CurrentStageTableID;
		kRequest.m_bCompleted = bCompleted;
		Singleton<PmNetworkManager>.Instance.SendWebPacketDragonRoad( DnProtocol.eSubCommand_DragonRoad.END, kRequest );
	}

	[DnRPC_DragonRoad( DnProtocol.eSubCommand_DragonRoad.END )]
	void OnResDragonRoadEnd( DnResDragonRoadEnd kResponse )
	{
		int nStageTableID = CurrentStageTableID;
		CurrentStageTableID = 0;
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
			return;
		}

		PresetID = kResponse.m_nPresetID;
		StageNum = kResponse.m_nStageNum;
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, (short)kResponse.m_nResultKey );

		if( !kResponse.m_bCompleted )
			return;

		// The cleared stage's random reward (the server sends it as a letter), and its reward box,
		// which holds nothing more.
		RequestDragonRoadRandomReward( nStageTableID );
		ClearResultBoxUI kBoxUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.ClearResultBoxUI ) as ClearResultBoxUI;
		if( kBoxUI != null )
		{
			kBoxUI.SetDropItemList( new DnItemNet[0], -1 );
			kBoxUI.Open( false );
		}
	}

	public void RequestDragonRoadRandomReward( int nStageTableID )
	{
		DnReqDragonRoadRandomReward kRequest = new DnReqDragonRoadRandomReward();
		kRequest.m_nAccountID = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_nStageTableID = nStageTableID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketDragonRoad( DnProtocol.eSubCommand_DragonRoad.RANDOM_REWARD, kRequest );
	}

	[DnRPC_DragonRoad( DnProtocol.eSubCommand_DragonRoad.RANDOM_REWARD )]
	void OnResDragonRoadRandomReward( DnResDragonRoadRandomReward kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
	}

	/// <summary>
	/// Takes the player off the road, to begin a new one.
	/// </summary>
	public void RequestDragonRoadReset()
	{
		DnReqDragonRoadReset kRequest = new DnReqDragonRoadReset();
		kRequest.m_nAccountID = Singleton<PmNetworkManager>.Instance.AccountUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketDragonRoad( DnProtocol.eSubCommand_DragonRoad.RESET, kRequest );
	}

	[DnRPC_DragonRoad( DnProtocol.eSubCommand_DragonRoad.RESET )]
	void OnResDragonRoadReset( DnResDragonRoadReset kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		PresetID = 0;
		StageNum = 0;
	}
}
