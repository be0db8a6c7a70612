using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of the events: the daily attendance calendar as the server sends it (attInfo: the
/// reward of each day, and the days checked so far, one check a day in order). Asking for it
/// (the lobby's event button) checks today, once a day, and shows the calendar (EventUI), with
/// today's reward when the check is new. The event shop (EventUI's shop button): its offers
/// (eventShopInfo, item store rows of the category whose store type is EVENT) open the shop on
/// that category's tab, and a good bought there (ItemStoreTask.MakeItem) is bought here.
/// </summary>
public class EventTask : Task<EventTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public DnResAttendanceInfo attInfo = null;

	public DnEventShopNet[] eventShopInfo = new DnEventShopNet[0];

	public EventTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		attInfo = null;
		eventShopInfo = new DnEventShopNet[0];
	}

	/// <summary>
	/// Whether the check was made today (the server's day).
	/// </summary>
	public bool isCurCheckInfo( DnAttendanceCheckInfo checkInfo )
	{
		if( checkInfo == null )
			return false;

		DateTime kNow = Singleton<PmNetworkManager>.Instance.NowTime();
		return DnDate.GetDateTime( checkInfo.m_nAttendanceCheckDate ).Date == kNow.Date;
	}

	/// <summary>
	/// Today's check and the reward of its day; false when today is not checked.
	/// </summary>
	public bool GetAttendanceTodayInfo( out DnAttendanceCheckInfo checkInfo, out DnAttendanceRewardInfo rewardInfo )
	{
		checkInfo = null;
		rewardInfo = null;
		if( attInfo == null )
			return false;

		for( int i = 0; i < attInfo.m_kAttendanceCheckInfo.Length; ++i )
		{
			if( !isCurCheckInfo( attInfo.m_kAttendanceCheckInfo[i] ) )
				continue;

			// Checks and rewards go together by position: check i is of day i.
			if( i >= attInfo.m_kAttendanceRewardInfo.Length )
				return false;

			checkInfo = attInfo.m_kAttendanceCheckInfo[i];
			rewardInfo = attInfo.m_kAttendanceRewardInfo[i];
			return true;
		}
		return false;
	}

	private int LastCheckDate()
	{
		if( attInfo == null || attInfo.m_kAttendanceCheckInfo.Length == 0 )
			return 0;
		return attInfo.m_kAttendanceCheckInfo[attInfo.m_kAttendanceCheckInfo.Length - 1].m_nAttendanceCheckDate;
	}

	public void RequestAttendanceInfo()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketEvent( DnProtocol.eSubCommand_Event.ATTENDANCE_INFO );
	}

	[DnRPC_Event( DnProtocol.eSubCommand_Event.ATTENDANCE_INFO )]
	private void OnResAttendanceInfo( DnResAttendanceInfo kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		// A check that this client has not seen yet (today's, taken now) shows its reward too.
		int nLastCheck = LastCheckDate();
		attInfo = kResponse;
		bool bFirstCheck = LastCheckDate() != nLastCheck;

		// The server gives today's reward with the check: it reaches the wealth shown at once.
		DnAttendanceCheckInfo kCheck;
		DnAttendanceRewardInfo kReward;
		if( bFirstCheck && GetAttendanceTodayInfo( out kCheck, out kReward ) )
		{
			AddReward( (eAttendanceReward)kReward.m_nRewardType, kReward.nRewardValue );
			if( kReward.m_nVipRewardType != 0 && kReward.m_nRewardVip <= kCheck.m_nVipGrade )
				AddReward( (eAttendanceReward)kReward.m_nVipRewardType, kReward.m_nVipRewarValue );
		}

		EventUI kEventUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.EventUI ) as EventUI;
		if( kEventUI != null )
			kEventUI.Show( EventUI.eEvent.Attendance, bFirstCheck );
	}

	// A reward of wealth or of counts; an item comes with the next bag that the server sends.
	private void AddReward( eAttendanceReward eType, long nValue )
	{
		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		switch( eType )
		{
		case eAttendanceReward.GOLD:	kInventory.SetGold( kInventory.Gold + nValue );	break;
		case eAttendanceReward.CASH:	kInventory.SetCash( kInventory.ChargeCash, kInventory.GameCash + (int)nValue );	break;
		case eAttendanceReward.HEART:	kInventory.SetStar( (short)( kInventory.Star + nValue ) );	break;
		case eAttendanceReward.KEY:		Task<TimeCountTask>.Instance.AddCurrentCount( eTIME_COUNT.KEY, (short)nValue );	break;
		case eAttendanceReward.TICKET:	Task<TimeCountTask>.Instance.AddCurrentCount( eTIME_COUNT.PVP, (short)nValue );	break;
		}
	}

	[DnRPC_Event( DnProtocol.eSubCommand_Event.EVENT_SHOP_INFO )]
	private void OnResEventShopInfo( DnResEventShopInfo kResponse )
	{
		if( !CheckResult( "EVENT_SHOP_INFO", kResponse.m_nResult ) )
			return;

		eventShopInfo = kResponse.m_kEventShopInfo;
		THitemstorecategory kCategory = Singleton<DnTableMng>.Instance.Value2Item<int>( "itemstorecategory", "_StoreType", (int)eSTORE_TYPE.EVENT ) as THitemstorecategory;
		if( kCategory == null || eventShopInfo.Length == 0 )
			return;

		if( ShopUI._IS_INSTANCED && ShopUI.Instance.mIsOpen )
			ShopUI.Instance.Close();
		ShopUI.Instance.Open( CashStoreUI.StoreItemUIType.Market, (eMAIN_CATEGORY_TYPE)kCategory._MainCategory );
	}

	/// <summary>
	/// Buys the event shop's good (the item store row).
	/// </summary>
	public void RequestEventShopBuy( long nID )
	{
		DnReqEventShopBuy kRequest = new DnReqEventShopBuy();
		kRequest.m_nID = nID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketEvent( DnProtocol.eSubCommand_Event.EVENT_SHOP_BUY, kRequest );
	}

	// Every balance after the buy, and the goods got, which are shown.
	[DnRPC_Event( DnProtocol.eSubCommand_Event.EVENT_SHOP_BUY )]
	private void OnResEventShopBuy( DnResEventShopBUy kResponse )
	{
		if( !CheckResult( "EVENT_SHOP_BUY", kResponse.m_nResult ) )
			return;

		PlayerTask kPlayer = Task<PlayerTask>.Instance;
		kPlayer.Inventory.SetGold( kResponse.m_nResultGold );
		kPlayer.Inventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		kPlayer.Inventory.SetStar( kResponse.m_nResultStar );
		kPlayer.VIPPoint = kResponse.m_nVipPoint;
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, kResponse.m_nResultKey );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.PVP, kResponse.m_nResultTicket );

		List<DnItem> listItem = new List<DnItem>();
		foreach( DnItemNet kNet in kResponse.m_kResultItems )
		{
			if( kPlayer.Inventory.SetItem( kNet ) )
			{
				DnItem kItem = kPlayer.Inventory.GetFindItemUniqueID( kNet.SerialID );
				if( kItem != null )
					listItem.Add( kItem );
			}
		}

		if( listItem.Count > 0 )
		{
			GetItemUI kGetItem = MonoSingleton<UIManager>.instance.OpenUI( UIList.GetItemUI ) as GetItemUI;
			if( kGetItem != null )
				kGetItem.Set( listItem );
		}

		if( CashStoreUI._IS_INSTANCED && CashStoreUI.Instance.gameObject.activeInHierarchy )
			CashStoreUI.Instance.Refresh();
		ItemTask.BroadcastRefresh( null );
	}

	private static bool CheckResult( string szCommand, int nResult )
	{
		Debug.Log( string.Format( "[{0}] RESULT : {1}", szCommand, nResult ) );
		if( nResult == (int)DnProtocol.eResult.SUCCESS )
			return true;
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
		return false;
	}
}
