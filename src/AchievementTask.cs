using System.Collections.Generic;

/// <summary>
/// The task of the achievements (missions): the achievements done and not yet rewarded, as the
/// server tells them (READ_ACHIEVEMENT), the counts the client reports as the player acts
/// (ACHIEVEMENT_COMPLETE), taking the reward of one (RESULT_ACHIEVEMENT_ONE: the wealth, items and
/// team experience it gives; AchievementClearUI tells of it, and a new team level opens
/// TeamLvUpPopUI), and the screens an achievement's move leads to.
/// </summary>
public class AchievementTask : Task<AchievementTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	private List<DnAchievementNet> m_listComplete = new List<DnAchievementNet>();

	public AchievementTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		m_listComplete.Clear();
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

		m_listComplete.Clear();
		m_listComplete.AddRange( kResponse.m_kAchievement );
		GameUIGuide.sMissionCount = m_listComplete.Count;
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.RESULT_ACHIEVEMENT_ONE )]
	private void OnResResultAchievementOne( DnResSystemResultAchievementOne kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
			return;
		}

		// The totals after the reward; the keys of a new team level are added below, as the
		// level-up gives them.
		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		kInventory.SetStar( kResponse.m_nResultStar );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, kResponse.m_nResultKey );
		foreach( DnItemNet kItem in kResponse.m_kRewardItems )
			kInventory.SetItem( kItem );

		m_listComplete.RemoveAll( delegate( DnAchievementNet a ) { return a.m_nTableID == kResponse.m_nTableIDs; } );
		GameUIGuide.sMissionCount = m_listComplete.Count;

		DnAchievementNet kAchievement = new DnAchievementNet();
		kAchievement.m_nTableID = kResponse.m_nTableIDs;
		if( AchievementClearUI.Instance != null )
		{
			AchievementClearUI.Instance.SetAchievementData( kAchievement );
			AchievementClearUI.Instance.Open( true );
		}

		if( kResponse.m_bIsTeamLevelUp )
			DnTeamLevelSystem.CheckTeamLevelUpgrade( false, kResponse );
		Task<PlayerTask>.Instance.TeamLevel = kResponse.m_nTeamLevel;
		Task<PlayerTask>.Instance.TeamExp = kResponse.m_nTeamExp;
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.ACHIEVEMENT_COMPLETE )]
	private void OnResAchievementComplete( DnResSystemAchievementComplete kResponse )
	{
		// What the count completed shows the next time the achievements are read.
	}
}
