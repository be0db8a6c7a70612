using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of the item store: the random market offer (renewed by itself at its time), the
/// limits on buying each wealth, buying an item of a store (Item/ITEM_STORE_BUY; the event shop's
/// goods through EventTask) and buying a wealth with cash (System/WEALTH_EXCHANGE_2, and
/// WEALTH_EXCHANGE for a row of the cash store), with their replies.
/// </summary>
public class ItemStoreTask : Task<ItemStoreTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public RandomItemStore RandomItem = new RandomItemStore();
	// Buying limits by wealth type.
	public Dictionary<byte, DnWealthInfoNet> m_DicWealthInfo = new Dictionary<byte, DnWealthInfoNet>();

	private bool m_bRenewWait = false;

	public ItemStoreTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		base.Initialize();
		RandomItem = new RandomItemStore();
		m_DicWealthInfo.Clear();
		m_bRenewWait = false;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	public override void Process()
	{
		base.Process();
		if( !Singleton<PmNetworkManager>.Instance.IsLoginWeb || m_bRenewWait || RandomItem.m_nRandomItemUpdateSeconds <= 0 )
			return;

		if( RandomItem.RemainResetSeconds <= 0 )
		{
			m_bRenewWait = true;
			RandomItem.RequestReset( eRANDOM_ITEM_STORE_RENEW_MODE.NORMAL );
		}
	}

	/// <summary>
	/// Buys the row of the store (kUseItem: an item the price is paid with, if any).
	/// </summary>
	public void MakeItem( eSTORE_TYPE eStoreType, int nItemStoreTableID, DnItem kUseItem )
	{
		// The event shop's goods are bought from the event (EventTask).
		if( eStoreType == eSTORE_TYPE.EVENT )
		{
			Task<EventTask>.Instance.RequestEventShopBuy( nItemStoreTableID );
			return;
		}

		DnReqItemItemStoreBuy kRequest = new DnReqItemItemStoreBuy();
		kRequest.m_nStoreType = (byte)eStoreType;
		kRequest.m_nItemStoreTableID = nItemStoreTableID;
		kRequest.m_nUseItemSerialID = kUseItem != null ? kUseItem.UniqueID : 0;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.ITEM_STORE_BUY, kRequest );
	}

	// A wealth's total after a buy (the cash's total of bought and earned cash).
	private static void SetWealth( WealthType eType, long nResult, int nResultChargeCash )
	{
		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		switch( eType )
		{
		case WealthType.Gold:	kInventory.SetGold( nResult ); break;
		case WealthType.Cash:	kInventory.SetCash( nResultChargeCash, (int)nResult - nResultChargeCash ); break;
		case WealthType.Star:	kInventory.SetStar( (short)nResult ); break;
		case WealthType.Key:	Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, (short)nResult ); break;
		}
	}

	private static bool CheckResult( string szCommand, int nResult )
	{
		Debug.Log( string.Format( "[{0}] RESULT : {1}", szCommand, nResult ) );
		if( nResult == (int)DnProtocol.eResult.SUCCESS )
			return true;
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
		return false;
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.RANDOM_ITEM_STORE_RENEW)]
	void OnResItemRandomItemStoreRenew( DnResItemRandomItemStoreRenew kResponse )
	{
		m_bRenewWait = false;
		if( !CheckResult( "RANDOM_ITEM_STORE_RENEW", kResponse.m_nResult ) )
		{
			// A renewal refused is not asked for again by itself until the next offer.
			RandomItem.m_nRandomItemUpdateSeconds = 0;
			return;
		}

		Task<PlayerTask>.Instance.Inventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		RandomItem.Set( kResponse );

		if( CashStoreUI._IS_INSTANCED && CashStoreUI.Instance.gameObject.activeInHierarchy )
			CashStoreUI.Instance.Refresh();
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.ITEM_STORE_BUY)]
	void OnResItemItemStoreBuy( DnResItemItemStoreBuy kResponse )
	{
		if( !CheckResult( "ITEM_STORE_BUY", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		// What was paid and what was gained, each as the wealth's total after the buy (an item
		// comes in m_kAddItems).
		SetWealth( (WealthType)kResponse.m_nUseType, kResponse.m_nUseResult, kResponse.m_nResultCharageCash );
		SetWealth( (WealthType)kResponse.m_nAddType, kResponse.m_nAddResult, kResponse.m_nResultCharageCash );

		List<DnItem> listItem = new List<DnItem>();
		foreach( DnItemNet kNet in kResponse.m_kAddItems )
		{
			if( kInventory.SetItem( kNet ) )
			{
				DnItem kItem = kInventory.GetFindItemUniqueID( kNet.SerialID );
				if( kItem != null )
					listItem.Add( kItem );
			}
		}

		if( (eSTORE_TYPE)kResponse.m_nStoreType == eSTORE_TYPE.RANDOM )
			RandomItem.SetBuy( kResponse.m_nItemStoreTableID );

		if( kResponse.m_kTreasureBoxInfo != null && kResponse.m_kTreasureBoxInfo.m_nType != 0 )
		{
			foreach( DnTreasureBoxNet kBox in Task<ItemTask>.Instance.m_dicTreasureNet.Values )
			{
				if( kBox.m_nType == kResponse.m_kTreasureBoxInfo.m_nType )
					kBox.Set( kResponse.m_kTreasureBoxInfo );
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

	/// <summary>
	/// A wealth bought with cash: the totals, the buying limits, and the buying screen shows the
	/// next buy.
	/// </summary>
	[DnRPC_System(DnProtocol.eSubCommand_System.WEALTH_EXCHANGE_2)]
	void OnResSystemWealthExchange2( DnResSystemWealthExchange_2 kResponse )
	{
		if( !CheckResult( "WEALTH_EXCHANGE_2", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		kInventory.SetGold( kResponse.m_nResultGold );
		if( (WealthType)kResponse.m_nWealthType == WealthType.Key )
			Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, kResponse.m_nResultTimeCount );
		else if( (WealthType)kResponse.m_nWealthType == WealthType.Ticket )
			Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.PVP, kResponse.m_nResultTimeCount );

		foreach( DnWealthInfoNet kInfo in kResponse.m_kWealthInfos )
		{
			if( kInfo != null )
				m_DicWealthInfo[kInfo.m_nWealthType] = kInfo;
		}

		if( MonoSingleton<UIManager>.instance.IsActiveUI( UIList.GoldBuyUI ) && m_DicWealthInfo.ContainsKey( kResponse.m_nWealthType ) )
		{
			GoldBuyUI kBuy = MonoSingleton<UIManager>.instance.GetUIComponent<GoldBuyUI>( UIList.GoldBuyUI );
			if( kBuy != null )
				kBuy.Disp( m_DicWealthInfo[kResponse.m_nWealthType] );
		}

		// What was bought, with its multiplier.
		CashStoreBuyCompleteMessageBox.Instance.OpenUI( kResponse.m_nWealthType, kResponse.m_nResultAmount, kResponse.m_nResultMagnification );
	}

	/// <summary>
	/// A row of the cash store bought with dragon stones (CashStoreBuyConfirmMessageBox): the
	/// totals after it and the gold buying limit; the store shows what was bought.
	/// </summary>
	[DnRPC_System(DnProtocol.eSubCommand_System.WEALTH_EXCHANGE)]
	void OnResSystemWealthExchange( DnResSystemWealthExchange kResponse )
	{
		if( !CheckResult( "WEALTH_EXCHANGE", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		kInventory.SetGold( kResponse.m_nGoldResult );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, kResponse.m_nKeyResult );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.PVP, kResponse.m_nTicketResult );
		if( m_DicWealthInfo.ContainsKey( (byte)WealthType.Gold ) )
			m_DicWealthInfo[(byte)WealthType.Gold].m_nBuyLimitCnt = kResponse.m_nGoldBuyLimitCnt;

		if( CashStoreUI._IS_INSTANCED && CashStoreUI.Instance.gameObject.activeInHierarchy )
		{
			CashStoreUI.Instance.SendMessage( "OnResWealthExchange", kResponse );
			CashStoreUI.Instance.Refresh();
		}
	}
}
