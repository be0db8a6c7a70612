using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of the gacha store. The board of what a draw can give (3 groups of 4 slots) is drawn
/// from the seed that the login reply and the renewal reply give, by the gacha table: each group's
/// slot names a wealth amount or a treasure class, of which an item of its kind and level is
/// taken. A draw costs dragon stones (cash) or stars, a forced renewal gold (the gacha result
/// table); the board is renewed by itself at its renewal time. The replies are handed on by the
/// messenger event that the request names.
/// </summary>
public class GachaTask : Task<GachaTask>, IDnNetMsg, IDnNetMsgWorker
{
	private const int GROUP_COUNT = 3;
	private const int SLOT_COUNT = 4;

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public int needCash { get; private set; }
	public int needStar { get; private set; }
	public int needForceResetGold { get; private set; }
	// The server time (seconds) of the board's next renewal.
	public int nextRenewalTime { get; private set; }

	private int m_nSeed = 0;
	private DnItemNet[,] m_kExpectancyItems = new DnItemNet[GROUP_COUNT, SLOT_COUNT];
	private string m_szGachaCallback = string.Empty;
	private string m_szRenewCallback = string.Empty;
	private bool m_bRenewWait = false;

	public GachaTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		base.Initialize();
		m_nSeed = 0;
		nextRenewalTime = 0;
		m_bRenewWait = false;
		RefreshExpectancyItems();
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	public override void Process()
	{
		base.Process();
		if( !Singleton<PmNetworkManager>.Instance.IsLoginWeb || m_bRenewWait || nextRenewalTime <= 0 )
			return;

		if( Singleton<PmNetworkManager>.Instance.NowDiffSeconds() >= nextRenewalTime )
			RequestRenew( false, "OnResItemGachaRenew" );
	}

	public int GetSeed()
	{
		return m_nSeed;
	}

	public bool IsEnoughCash()
	{
		return Task<PlayerTask>.Instance.Inventory.Cash >= needCash;
	}

	public bool IsEnoughStar()
	{
		return Task<PlayerTask>.Instance.Inventory.Star >= needStar;
	}

	public bool IsEnoughForceResetGold()
	{
		return Task<PlayerTask>.Instance.Inventory.Gold >= needForceResetGold;
	}

	// What the slot of the group gives; an empty item (ID 0, count 0) where the board holds none.
	public DnItemNet GetExpectancyItem( int nGroup, int nSlot )
	{
		if( nGroup < 0 || nGroup >= GROUP_COUNT || nSlot < 0 || nSlot >= SLOT_COUNT || m_kExpectancyItems[nGroup, nSlot] == null )
			return new DnItemNet();
		return m_kExpectancyItems[nGroup, nSlot];
	}

	#region Board

	/// <summary>
	/// Draws the board and the prices from the seed again; bShake has the shop's gacha show the
	/// change.
	/// </summary>
	public void RefreshExpectancyItems( bool bShake = false )
	{
		RefreshCost();

		for( int nGroup = 0; nGroup < GROUP_COUNT; ++nGroup )
		{
			for( int nSlot = 0; nSlot < SLOT_COUNT; ++nSlot )
				m_kExpectancyItems[nGroup, nSlot] = MakeExpectancyItem( nGroup, nSlot );
		}

		if( bShake && ShopUI._IS_INSTANCED && ShopUI.Instance.GetShopGacha() != null )
			ShopUI.Instance.GetShopGacha().OnRefreshExpectancyItems( true );
	}

	private void RefreshCost()
	{
		int nCash, nStar, nResetGold;
		GetCost( Singleton<DnTableMng>.Instance.GetTable( "gacharesult" ), out nCash, out nStar, out nResetGold );
		needCash = nCash;
		needStar = nStar;
		needForceResetGold = nResetGold;
	}

	/// <summary>
	/// The prices of the gacha result table: a draw's by the goods it is paid in (dragon stones or
	/// stars), a forced renewal's gold. The server charges the same.
	/// </summary>
	public static void GetCost( EtTable table, out int nCash, out int nStar, out int nResetGold )
	{
		nCash = 0;
		nStar = 0;
		nResetGold = 0;
		if( table == null )
			return;

		foreach( THgacharesult row in table.GetItemList() )
		{
			if( nResetGold == 0 )
				nResetGold = row._ResetNeedGoldValue;
			if( row._NeedGoodsType == (int)WealthType.Cash && nCash == 0 )
				nCash = row._NeedGoodsValue;
			else if( row._NeedGoodsType == (int)WealthType.Star && nStar == 0 )
				nStar = row._NeedGoodsValue;
		}
	}

	private DnItemNet MakeExpectancyItem( int nGroup, int nSlot )
	{
		return MakeExpectancyItem( m_nSeed, nGroup, nSlot, Singleton<DnTableMng>.Instance.GetTable );
	}

	/// <summary>
	/// What the slot of the group gives on the board of the seed, by the tables that getTable
	/// names (gacha, treasureclass, item). The server gives what it draws from the same board.
	/// </summary>
	public static DnItemNet MakeExpectancyItem( int nSeed, int nGroup, int nSlot, System.Func<string, EtTable> getTable )
	{
		DnItemNet kNet = new DnItemNet();

		THgacha kSlot = null;
		EtTable table = getTable( "gacha" );
		if( table != null )
		{
			foreach( THgacha row in table.GetItemList() )
			{
				if( row._GradeBoardID == nGroup + 1 && row._ItemSlotID == nSlot + 1 )
				{
					kSlot = row;
					break;
				}
			}
		}
		if( kSlot == null )
			return kNet;

		System.Random kRandom = new System.Random( nSeed * 31 + nGroup * SLOT_COUNT + nSlot );

		// A wealth: no item, the wealth kind (GameCommon.eADDITION_TYPE) as the seed and the amount
		// as the serial.
		if( kSlot._WealthType != 0 )
		{
			kNet.Seed = kSlot._WealthType;
			kNet.SerialID = kSlot._WealthAmount;
			return kNet;
		}

		THitem kItem = PickTreasureItem( kSlot._TreasureClassID, kRandom, getTable );
		if( kItem == null )
			return kNet;

		kNet.ItemID = kItem.TableID;
		kNet.Count = 1;
		kNet.Seed = kRandom.Next();
		return kNet;
	}

	// An item of the treasure class: one of its rows, then an item of the row's kinds and levels.
	private static THitem PickTreasureItem( int nTreasureClassID, System.Random kRandom, System.Func<string, EtTable> getTable )
	{
		EtTable tableClass = getTable( "treasureclass" );
		List<ITableHeader> listClass = tableClass != null ? tableClass.Value2ItemList<int>( "_TreasureClassID", nTreasureClassID, false, false ) : null;
		if( listClass == null )
			return null;
		THtreasureclass kClass = (THtreasureclass)listClass[kRandom.Next( listClass.Count )];

		EtTable table = getTable( "item" );
		if( table == null )
			return null;

		List<THitem> listItem = new List<THitem>();
		foreach( THitem row in table.GetItemList() )
		{
			if( row._ItemType != kClass._ItemType && row._ItemType != kClass._ItemType2 )
				continue;
			if( kClass._MaxDropLV > 0 && ( row._Level < kClass._MinDropLV || row._Level > kClass._MaxDropLV ) )
				continue;
			listItem.Add( row );
		}
		return listItem.Count > 0 ? listItem[kRandom.Next( listItem.Count )] : null;
	}

	#endregion

	#region Request

	/// <summary>
	/// Draws, paid with dragon stones (bUseCash) or stars; nCount is the draw's number in a row of
	/// draws (0 for a single one). The reply goes to the messenger event szCallback.
	/// </summary>
	public void RequestGacha( string szCallback, bool bUseCash, byte nCount = 0 )
	{
		m_szGachaCallback = szCallback ?? string.Empty;

		DnReqItemGacha kRequest = new DnReqItemGacha();
		kRequest.m_bUseCash = bUseCash;
		kRequest.m_nCount = nCount;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.GACHA, kRequest );
	}

	/// <summary>
	/// Renews the board: at its time, or now for gold (bForce). The reply goes to the messenger
	/// event szCallback.
	/// </summary>
	public void RequestRenew( bool bForce, string szCallback )
	{
		m_szRenewCallback = szCallback ?? string.Empty;
		m_bRenewWait = true;

		DnReqItemGachaRenew kRequest = new DnReqItemGachaRenew();
		kRequest.m_bForceUpdate = bForce;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.GACHA_RENEW, kRequest );
	}

	#endregion

	#region Response

	[DnRPC_Login(DnProtocol.eSubCommand_Login.LOGIN)]
	void OnResLogin( DnResLoginLogin kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		m_nSeed = kResponse.m_nGachaRandomSeed;
		nextRenewalTime = kResponse.m_nGachaUpdateTime;
		m_bRenewWait = false;
		RefreshExpectancyItems();
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.GACHA)]
	void OnResItemGacha( DnResItemGacha kResponse )
	{
		Debug.Log( string.Format( "[GACHA] RESULT : {0} {1}/{2}", kResponse.m_nResult, kResponse.m_nGroupID, kResponse.m_nSlotID ) );

		// The wallet holds the totals after the draw (its price paid, a wealth won) at once; the
		// screen that drew takes the item when its draw has played.
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
		{
			Task<PlayerTask>.Instance.Inventory.SetWealth( kResponse.m_nResultGold, kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash, kResponse.m_nResultStar );
			Task<TimeCountTask>.Instance.SetTimeCount( eTIME_COUNT.KEY, kResponse.m_nResultKey, -1 );
		}

		if( !string.IsNullOrEmpty( m_szGachaCallback ) )
			EtMessenger<DnResItemGacha>.Broadcast( m_szGachaCallback, kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.GACHA_RENEW)]
	void OnResItemGachaRenew( DnResItemGachaRenew kResponse )
	{
		Debug.Log( string.Format( "[GACHA_RENEW] RESULT : {0}", kResponse.m_nResult ) );
		m_bRenewWait = false;

		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
		{
			m_nSeed = kResponse.m_nSeed;
			nextRenewalTime = kResponse.m_nSeedUpdateTime;
			if( kResponse.m_bForceUpdate )
				Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
			RefreshExpectancyItems( true );
		}
		else if( !kResponse.m_bForceUpdate )
		{
			// A renewal the server refused is not asked for again until the next login.
			nextRenewalTime = 0;
		}

		if( !string.IsNullOrEmpty( m_szRenewCallback ) )
			EtMessenger<DnResItemGachaRenew>.Broadcast( m_szRenewCallback, kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	#endregion
}
