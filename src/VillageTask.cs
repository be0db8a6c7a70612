using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of the village the player is in: whose village it is (the player's own after login,
/// a friend's after a visit), its buildings (DnStructureBase), workers (DnWorkerNpcMng) and their
/// work, as the server's Village replies tell them, and the village state machine (currentFSM,
/// which the village frame holds).
///
/// EnterVillage, which the village frame calls once its scene is in, shows the village reserved
/// for this entry (ReservationAccountUnique: MoveVillage, or a party member's after a dungeon) or
/// else the current one, and asks the server for it (and for its gold tree).
/// </summary>
public class VillageTask : Task<VillageTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public PlayMakerFSM currentFSM;

	// The account whose village is shown: the player's own after login.
	public long CurrentVillageAccountUnique { get; set; }

	// The account whose village the next village entry shows; 0 for the current one.
	public long ReservationAccountUnique { get; set; }

	// The level of the village shown: the highest "houseexp" _VillageLevel of its houses.
	public byte VillageLevel { get; private set; }

	// The characters of the owner of the village visited, which the farm panel lists in place of
	// the player's own.
	public List<DnActorBaseNet> listOtherVillagePlayers = new List<DnActorBaseNet>();

	// The friend whose character the last AI PvP (EnterAIPvP) is against.
	public long AIPvPAccountUnique { get; private set; }
	public string AIPvPNickName { get; private set; }
	public long AIPvPCharacterUnique { get; private set; }

	// The account of the village last asked for: the replies do not name it.
	private long m_nRequestAccountUnique;

	public bool IsMyVillage
	{
		get { return CurrentVillageAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique; }
	}

	public VillageTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	/// <summary>
	/// Shows the village reserved for this entry, or the current one, and asks the server for its
	/// buildings, workers and their work.
	/// </summary>
	public void EnterVillage()
	{
		if( ReservationAccountUnique != 0 )
		{
			CurrentVillageAccountUnique = ReservationAccountUnique;
			ReservationAccountUnique = 0;
		}

		Singleton<DnWorkerNpcMng>.Instance.Clear();
		listOtherVillagePlayers.Clear();
		if( !IsMyVillage )
		{
			SocialTask.AccountInfo account = Task<SocialTask>.Instance.GetAccountInfo( CurrentVillageAccountUnique );
			if( account != null )
			{
				foreach( SocialTask.CharacterInfo charInfo in account.listCharInfo )
				{
					DnActorBaseNet actorNet = new DnActorBaseNet();
					actorNet.CharacterUnique = charInfo.characterUniqueID;
					actorNet.ClassID = charInfo.classID;
					actorNet.Level = (short)charInfo.level;
					NetworkUtility.StringToChar( account.nickName, actorNet.m_szAccountNickname );
					listOtherVillagePlayers.Add( actorNet );
				}
			}
		}

		// Another's village shows its owner's card in place of the building menu.
		if( HUD_OtherVillage_PlayerInfoUI.Instance != null )
			HUD_OtherVillage_PlayerInfoUI.Instance.Open( !IsMyVillage );

		RequestVillageInfo( CurrentVillageAccountUnique );
		Task<SocialTask>.Instance.RequestGoldTreeInfo( CurrentVillageAccountUnique );
	}

	/// <summary>
	/// Goes to the village of an account: the village scene is loaded again and its entry shows
	/// that village.
	/// </summary>
	public void MoveVillage( long nAccountUnique )
	{
		ReservationAccountUnique = nAccountUnique;
		Task<LoadingTask>.Instance.LoadScene( "VillageScene" );
	}

	// Puts the player's characters back on their places in the village.
	public void CharacterResetPosition()
	{
		Task<PlayerTask>.Instance.ResetPosAllMyCharacter( DnVillageFrame.lstPlayerPosition.ToArray() );
	}

	/// <summary>
	/// A friendly PvP against a friend's character that the AI plays (nCharacterUnique -1 when the
	/// friend has no current one): the village state machine goes on to the PvP ("PVP"), which
	/// loads the PvP scene.
	/// </summary>
	public void EnterAIPvP( long nAccountUnique, string szNickName, long nCharacterUnique )
	{
		AIPvPAccountUnique = nAccountUnique;
		AIPvPNickName = szNickName;
		AIPvPCharacterUnique = nCharacterUnique;

		if( currentFSM != null )
			currentFSM.SendEvent( "PVP" );
	}

	private void RequestVillageInfo( long nAccountUnique )
	{
		m_nRequestAccountUnique = nAccountUnique;

		DnReqVillageStructureInfo kStructure = new DnReqVillageStructureInfo();
		kStructure.m_nAccountUnique = nAccountUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketVillage( DnProtocol.eSubCommand_Village.STRUCTURE_INFO, kStructure );

		DnReqVillageWorkerNpcInfo kWorker = new DnReqVillageWorkerNpcInfo();
		kWorker.m_nAccountUnique = nAccountUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketVillage( DnProtocol.eSubCommand_Village.WORKER_NPC_INFO, kWorker );

		DnReqVillageWorkStatus kWork = new DnReqVillageWorkStatus();
		kWork.m_nAccountUnique = nAccountUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketVillage( DnProtocol.eSubCommand_Village.WORK_STATUS, kWork );
	}

	[DnRPC_Village( DnProtocol.eSubCommand_Village.STRUCTURE_INFO )]
	private void OnResStructureInfo( DnResVillageStructureInfo kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		foreach( DnStructureBase structure in DnStructureBase.GetStructures() )
			Object.DestroyImmediate( structure.gameObject );

		List<DnNourishBase> listNourish = new List<DnNourishBase>();
		foreach( DnResVillageStructureInfo.StructureNet kNet in kResponse.m_kStructureNet )
		{
			if( kNet == null )
				continue;

			DnStructureBase structure;
			if( Singleton<DnTableMng>.Instance.GetItem<THhouse>( kNet.m_nClassID, false ) != null )
			{
				structure = new GameObject( "House_" + kNet.m_nClassID ).AddComponent<DnHouseBase>();
			}
			else if( Singleton<DnTableMng>.Instance.GetItem<THnourish>( kNet.m_nClassID, false ) != null )
			{
				DnNourishBase nourish = new GameObject( "Nourish_" + kNet.m_nClassID ).AddComponent<DnNourishBase>();
				listNourish.Add( nourish );
				structure = nourish;
			}
			else
			{
				Debug.LogWarning( string.Format( "VillageTask : structure {0} is in neither the house nor the nourish table", kNet.m_nClassID ) );
				continue;
			}
			structure.Setup( kNet );
		}

		// A nourish belongs to the house of its row's _ParentStructureID.
		foreach( DnNourishBase nourish in listNourish )
		{
			foreach( DnStructureBase structure in DnStructureBase.GetStructures() )
			{
				if( structure.Type == DnStructureBase.StructureType.House && structure.ClassID == nourish.ParentStructureID )
				{
					nourish.SetParentHouse( (DnHouseBase)structure );
					break;
				}
			}
		}

		// What the houses' levels grant: the village level, the workers and the exchange listings.
		byte nVillageLevel = 0;
		int nMaxWorker = 0;
		int nMaxExchange = 0;
		foreach( DnStructureBase structure in DnStructureBase.GetStructures() )
		{
			if( structure.Type != DnStructureBase.StructureType.House )
				continue;
			THhouseexp thExp = DnHouseBase.GetHouseExp( structure.houseType, structure.level );
			if( thExp == null )
				continue;
			nVillageLevel = (byte)Mathf.Max( nVillageLevel, thExp._VillageLevel );
			nMaxWorker += thExp._UseNPC;
			nMaxExchange += thExp._ItemExChangeMaxCount;
		}
		VillageLevel = nVillageLevel;
		Singleton<DnWorkerNpcMng>.Instance.nWorkerNpcMaxCount = nMaxWorker;
		if( m_nRequestAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique && Task<ExchangeTask>.Instance != null )
			Task<ExchangeTask>.Instance.MAX_EXCHANGE_REGISTER_COUNT = nMaxExchange;

		if( HUD_VillageMenuUI.Instance != null )
		{
			HUD_VillageMenuUI.Instance.OnUpdateButtonHidden();
			HUD_VillageMenuUI.Instance.SetActiveMenu( IsMyVillage );
		}
	}

	[DnRPC_Village( DnProtocol.eSubCommand_Village.WORKER_NPC_INFO )]
	private void OnResWorkerNpcInfo( DnResVillageWorkerNpcInfo kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		Singleton<DnWorkerNpcMng>.Instance.SetWorkerNpcs( m_nRequestAccountUnique, kResponse.m_kWorkerNpc );
		RefreshNpcList();
	}

	[DnRPC_Village( DnProtocol.eSubCommand_Village.WORK_STATUS )]
	private void OnResWorkStatus( DnResVillageWorkStatus kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		foreach( DnStructureBase structure in DnStructureBase.GetStructures() )
		{
			DnNourishBase nourish = structure as DnNourishBase;
			if( nourish != null )
				nourish.SetGrowElement( Grow_Element.NONE );
		}
		foreach( DnWorkerNpcMng.workerNpcInfo info in Singleton<DnWorkerNpcMng>.Instance.npcList )
		{
			if( info.npc != null )
				Singleton<DnWorkerNpcMng>.Instance.SetWork( info.npc.UniqueID, Grow_Element.NONE );
		}

		foreach( DnResVillageWorkStatus.WorkStatusNet kNet in kResponse.m_nWorkStatus )
			SetWork( kNet );
		RefreshNpcList();
	}

	// A worker grows an element on a nourish.
	private void SetWork( DnResVillageWorkStatus.WorkStatusNet kNet )
	{
		DnNourishBase nourish = kNet != null ? DnStructureBase.Find( (int)kNet.m_nStructureUnique ) as DnNourishBase : null;
		if( nourish == null )
			return;

		Grow_Element kElement = new Grow_Element( nourish, kNet.m_nElementID, kNet.m_nWorkerNpcUnique, kNet.m_nTime );
		nourish.SetGrowElement( kElement );
		Singleton<DnWorkerNpcMng>.Instance.SetWork( kNet.m_nWorkerNpcUnique, kElement );
	}

	[DnRPC_Village( DnProtocol.eSubCommand_Village.GROW )]
	private void OnResGrow( DnResVillageGrow kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
			return;
		}

		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		SetWork( kResponse.m_kWork );
		RefreshNpcList();
	}

	// The harvest comes into the inventory; the nourish and its worker are idle again.
	[DnRPC_Village( DnProtocol.eSubCommand_Village.HARVEST )]
	private void OnResHarvest( DnResVillageHarvest kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		Task<PlayerTask>.Instance.Inventory.SetItem( kResponse.m_kItem );
		DnNourishBase nourish = DnStructureBase.Find( (int)kResponse.m_nStructureUnique ) as DnNourishBase;
		if( nourish == null )
			return;

		Singleton<DnWorkerNpcMng>.Instance.SetWork( nourish.PossibleGrowElement.WorkerNpcUnique, Grow_Element.NONE );
		nourish.SetGrowElement( Grow_Element.NONE );
		RefreshNpcList();
	}

	[DnRPC_Village( DnProtocol.eSubCommand_Village.ADD_WORKER_NPC )]
	private void OnResAddWorkerNpc( DnResVillageAddWorkerNpc kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		// The worker item is used up.
		if( kResponse.m_nOrderAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique )
			Task<PlayerTask>.Instance.Inventory.RemoveItem( kResponse.m_nUseItemSerialID );

		if( kResponse.m_nOrderAccountUnique != CurrentVillageAccountUnique )
			return;

		Singleton<DnWorkerNpcMng>.Instance.AddWorkerNpc( kResponse.m_nOrderAccountUnique, kResponse.m_nWorkerNpcUnique, kResponse.m_nWorkerNpcClassID,
			(byte)WorkerNpcNet.eBORN_TYPE.BUY, new Vector3( kResponse.x, 0.0f, kResponse.y ) );
		RefreshNpcList();
	}

	[DnRPC_Village( DnProtocol.eSubCommand_Village.REMOVE_WORKER_NPC )]
	private void OnResRemoveWorkerNpc( DnResVillageRemoveWorkerNpc kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		Singleton<DnWorkerNpcMng>.Instance.RemoveWorkerNpc( kResponse.m_nWorkerNpcUnique );
		RefreshNpcList();
	}

	// The worker tab of the farm panel shows the new list.
	private void RefreshNpcList()
	{
		if( FarmBaseUI.Instance != null && FarmBaseUI.Instance.gameObject.activeSelf && FarmBaseUI.Instance.CurrentFocusTab == FarmTabType.TabType.NpcList )
			FarmBaseUI.Instance.Refresh( FarmTabType.TabType.NpcList );
	}
}
