using System.Collections.Generic;

/// <summary>
/// The task of the achievements (missions): the achievements done and not yet rewarded, as the
/// server tells them (READ_ACHIEVEMENT), the counts the client reports as the player acts
/// (ACHIEVEMENT_COMPLETE), each period's achievements with how far they are (MAKE_ACHIEVEMENT,
/// which MissionListUI shows), taking an achievement's reward (RESULT_ACHIEVEMENT_ONE: the wealth,
/// items and team experience it gives; AchievementClearUI tells of it, and a new team level opens
/// TeamLvUpPopUI), and the screens an achievement's move leads to. An achievement newly done is
/// shown by AchievementClearUI too.
/// </summary>
public class AchievementTask : Task<AchievementTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	private List<DnAchievementNet> m_listComplete = new List<DnAchievementNet>();
	// Each period's achievements as the server made them, and when the set runs out (DnDate seconds).
	private Dictionary<DnAchievement.ePERIOD, DnResSystemMakeAchievement> m_dicMake = new Dictionary<DnAchievement.ePERIOD, DnResSystemMakeAchievement>();
	// Whether the next read follows a count, whose newly done achievements are shown.
	private bool m_bShowNew = false;

	public AchievementTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		m_listComplete.Clear();
		m_dicMake.Clear();
		m_bShowNew = false;
		GameUIGuide.sMissionCount = 0;
	}

	/// <summary>
	/// Asks the server which achievements are done.
	/// </summary>
	public void RequestReadAchievement()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.READ_ACHIEVEMENT );
	}

	/// <summary>
	/// Asks the server for the period's achievements, a new set when the last one has run out.
	/// </summary>
	public void RequestMakeAchievement( DnAchievement.ePERIOD ePeriod )
	{
		DnResSystemMakeAchievement kLast;
		DnReqSystemMakeAchievement req = new DnReqSystemMakeAchievement();
		req.m_nPeriod = (byte)ePeriod;
		req.m_bExpire = m_dicMake.TryGetValue( ePeriod, out kLast ) && kLast.m_bExpire && kLast.m_nExpireDate <= Singleton<PmNetworkManager>.Instance.NowDiffSeconds();
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.MAKE_ACHIEVEMENT, req );
	}

	/// <summary>
	/// The period's achievements, as the server made them last; empty before it has.
	/// </summary>
	public DnAchievementNet[] GetAchievementList( DnAchievement.ePERIOD ePeriod )
	{
		DnResSystemMakeAchievement kMake;
		return m_dicMake.TryGetValue( ePeriod, out kMake ) ? kMake.m_kAchievement : new DnAchievementNet[0];
	}

	/// <summary>
	/// How many achievements of the period are done and not yet rewarded.
	/// </summary>
	public int GetCompleteAchievementCount( DnAchievement.ePERIOD ePeriod )
	{
		int nCount = 0;
		for( int i = 0; i < m_listComplete.Count; ++i )
		{
			THachievement row = Singleton<DnTableMng>.Instance.GetItem<THachievement>( m_listComplete[i].m_nTableID, false );
			if( row != null && row._Period == (int)ePeriod )
				++nCount;
		}
		return nCount;
	}

	/// <summary>
	/// The player did nCount times what achievements of that type count; each time is told to
	/// the server, which completes the achievements it fills.
	/// </summary>
	public void AddCount( DnAchievement.eTYPE eType, int nCount )
	{
		for( int i = 0; i < nCount; ++i )
		{
			DnReqSystemAchievementComplete req = new DnReqSystemAchievementComplete();
			req.m_nAchievementType = (int)eType;
			Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.ACHIEVEMENT_COMPLETE, req );
		}
	}

	/// <summary>
	/// Takes the reward of a done achievement.
	/// </summary>
	public void RequestResultAchievementOne( DnAchievement.ePERIOD ePeriod, int nTableID )
	{
		DnReqSystemResultAchievementOne req = new DnReqSystemResultAchievementOne();
		req.m_nPeriod = (byte)ePeriod;
		req.m_nTableID = nTableID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.RESULT_ACHIEVEMENT_ONE, req );
	}

	/// <summary>
	/// Opens the screen where the player does what the achievement asks: a shop tab or the
	/// workshop.
	/// </summary>
	public void GoToMoveType( DnAchievement.eMoveType eMove )
	{
		switch( eMove )
		{
		case DnAchievement.eMoveType.SHOP_SPECIAL:
			ShopUI.Instance.Open( CashStoreUI.StoreItemUIType.Market, eMAIN_CATEGORY_TYPE.SPECIAL, ePURCHASE_CATEGORY_TYPE.DRAGONSTONE );
			break;
		case DnAchievement.eMoveType.SHOP_HEART_MATERIAL:
		case DnAchievement.eMoveType.SHOP_HEART_ABRASIVE:
			ShopUI.Instance.Open( CashStoreUI.StoreItemUIType.Market, eMAIN_CATEGORY_TYPE.ITEM, ePURCHASE_CATEGORY_TYPE.DRAGONSTONE );
			break;
		case DnAchievement.eMoveType.SHOP_COSTUME_NORMAL:
		case DnAchievement.eMoveType.SHOP_COSTUME_SP:
			ShopUI.Instance.Open( CashStoreUI.StoreItemUIType.RandomMarket, eMAIN_CATEGORY_TYPE.RANDOM, ePURCHASE_CATEGORY_TYPE.DRAGONSTONE );
			break;
		case DnAchievement.eMoveType.SHOP_BLACKMARKET:
			ShopUI.Instance.Open( CashStoreUI.StoreItemUIType.Market, eMAIN_CATEGORY_TYPE.PURCHASE, ePURCHASE_CATEGORY_TYPE.DRAGONSTONE );
			break;
		case DnAchievement.eMoveType.MAKE_SET:
		case DnAchievement.eMoveType.MAKE_GEM:
		case DnAchievement.eMoveType.MAKE_RUNE:
		case DnAchievement.eMoveType.MAKE_ETC:
			MonoSingleton<UIManager>.instance.OpenUI( UIList.Craft_MainUI );
			break;
		}
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.READ_ACHIEVEMENT )]
	private void OnResReadAchievement( DnResSystemReadAchievement kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		// After a count, what it has done is shown.
		bool bShowNew = m_bShowNew;
		m_bShowNew = false;
		List<DnAchievementNet> listOld = new List<DnAchievementNet>( m_listComplete );
		m_listComplete.Clear();
		m_listComplete.AddRange( kResponse.m_kAchievement );
		GameUIGuide.sMissionCount = m_listComplete.Count;

		foreach( DnAchievementNet kNet in m_listComplete )
		{
			if( !bShowNew || listOld.Exists( k => k.m_nTableID == kNet.m_nTableID ) || kNet.RESOURCE == null || AchievementClearUI.Instance == null )
				continue;
			AchievementClearUI.Instance.SetAchievementData( kNet );
			AchievementClearUI.Instance.Open( true );
		}
	}

	// A count was taken: the achievements it has done are read anew.
	[DnRPC_System( DnProtocol.eSubCommand_System.ACHIEVEMENT_COMPLETE )]
	private void OnResAchievementComplete( DnResSystemAchievementComplete kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		m_bShowNew = true;
		RequestReadAchievement();
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.MAKE_ACHIEVEMENT )]
	private void OnResMakeAchievement( DnResSystemMakeAchievement kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		m_dicMake[(DnAchievement.ePERIOD)kResponse.m_nPeriod] = kResponse;
		EtMessenger.Broadcast( "Refresh Mission List", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	// The reward of a done achievement: the wealth after it, the items it gave, the team level.
	[DnRPC_System( DnProtocol.eSubCommand_System.RESULT_ACHIEVEMENT_ONE )]
	private void OnResResultAchievementOne( DnResSystemResultAchievementOne kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
			return;
		}

		// The totals after the reward; the keys of a new team level are added by the level-up.
		PlayerTask kPlayer = Task<PlayerTask>.Instance;
		kPlayer.Inventory.SetGold( kResponse.m_nResultGold );
		kPlayer.Inventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		kPlayer.Inventory.SetStar( kResponse.m_nResultStar );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, kResponse.m_nResultKey );
		if( kResponse.m_bIsTeamLevelUp )
			DnTeamLevelSystem.CheckTeamLevelUpgrade( false, kResponse );
		kPlayer.TeamLevel = kResponse.m_nTeamLevel;
		kPlayer.TeamExp = kResponse.m_nTeamExp;
		kPlayer.VIPPoint = kResponse.m_nVipPoint;
		kPlayer.VIPGrade = kResponse.m_nVipGrade;

		List<DnItem> listItem = new List<DnItem>();
		foreach( DnItemNet kNet in kResponse.m_kRewardItems )
		{
			if( kPlayer.Inventory.SetItem( kNet ) )
				listItem.Add( kPlayer.Inventory.GetFindItemUniqueID( kNet.SerialID ) );
		}
		if( listItem.Count > 0 )
		{
			GetItemUI kGetItem = MonoSingleton<UIManager>.instance.OpenUI( UIList.GetItemUI ) as GetItemUI;
			if( kGetItem != null )
				kGetItem.Set( listItem );
		}

		foreach( DnAchievementNet kNet in GetAchievementList( (DnAchievement.ePERIOD)kResponse.m_nPeriod ) )
		{
			if( kNet.m_nTableID == kResponse.m_nTableIDs )
				kNet.m_bReward = true;
		}
		m_listComplete.RemoveAll( delegate( DnAchievementNet a ) { return a.m_nTableID == kResponse.m_nTableIDs; } );
		GameUIGuide.sMissionCount = m_listComplete.Count;

		DnAchievementNet kAchievement = new DnAchievementNet();
		kAchievement.m_nTableID = kResponse.m_nTableIDs;
		if( AchievementClearUI.Instance != null )
		{
			AchievementClearUI.Instance.SetAchievementData( kAchievement );
			AchievementClearUI.Instance.Open( true );
		}
		RequestReadAchievement();
		EtMessenger.Broadcast( "Refresh Mission List", MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
