using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of item sockets and gems: what a gem gives (the gem table, raised by its enchant
/// level as equipment is), where it fits and what it costs to mix or take out; the requests that
/// open a socket (Item/OPEN_SOCKET), set a gem (Item/ADD_GEM), mix gems (Item/MIX_GEM), take an item's
/// gems out to break them (Item/REMOVE_GEM) or back into the bag (Item/RETURN_GEM), and their replies,
/// which change the items of the bag and tell the screen that asked.
/// </summary>
public class SocketTask : Task<SocketTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public SocketTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	#region Gem

	/// <summary>
	/// The name of the gem's effect and its value at the enchant level: the table's value, raised
	/// as the enchant table raises an item of the gem's grade and enchant type.
	/// </summary>
	public void GetGemInfo( int nGemID, int nEnchantCount, ref string szEffect, ref int nValue )
	{
		THgem kGem = Singleton<DnTableMng>.Instance.GetItem<THgem>( nGemID, false );
		if( kGem == null )
		{
			szEffect = string.Empty;
			nValue = 0;
			return;
		}

		szEffect = kGem._Effect;
		EtTable kTable = Singleton<DnTableMng>.Instance.GetTable( "stateeffect" );
		THstateeffect kEffect = kTable != null ? kTable.Value2Item<string>( "_Effect", kGem._Effect ) as THstateeffect : null;
		if( kEffect != null )
		{
			int nName = kEffect._ItemStateDescription != 0 ? kEffect._ItemStateDescription : kEffect._Description;
			if( nName != 0 )
				szEffect = Singleton<UIStringMng>.Instance.GetString( nName );
		}

		int nBase = Mathf.RoundToInt( kGem._EffectValue );
		nValue = nBase;

		THitem kItem = Singleton<DnTableMng>.Instance.GetItem<THitem>( nGemID, false );
		if( kItem != null && nEnchantCount > 0 && kItem._EnchantType > 0 )
		{
			int nUnused = 0;
			DnEnchantItem.CalcSuccessValue( (DnItem.ItemGrade)kItem._ItemGrade, nEnchantCount, nBase, 0, kItem._EnchantType, ref nValue, ref nUnused );
		}
	}

	/// <summary>
	/// Whether the gem fits the item: the gem table names the item type and sub type it goes in
	/// (0 for any).
	/// </summary>
	public bool GetEquipCondition( DnItem kBaseItem, DnItem kGem )
	{
		if( kBaseItem == null || kGem == null || kBaseItem.MaxSocketCount <= 0 )
			return false;

		THgem kRow = Singleton<DnTableMng>.Instance.GetItem<THgem>( kGem.m_nClassID, false );
		if( kRow == null )
			return false;
		if( kRow._SocketItemType != 0 && (DnItem.ItemType)(byte)kRow._SocketItemType != kBaseItem.m_ItemType )
			return false;
		if( kRow._SocketItemSubType != 0 && (DnItem.ItemSubType)kRow._SocketItemSubType != kBaseItem.m_ItemSubType )
			return false;
		return true;
	}

	// The gold of mixing the gems: each gem's mixing price.
	public int GetCombineGemPrice( List<DnItem> listGem )
	{
		int nPrice = 0;
		foreach( DnItem kGem in listGem )
		{
			THgem kRow = kGem != null ? Singleton<DnTableMng>.Instance.GetItem<THgem>( kGem.m_nClassID, false ) : null;
			if( kRow != null )
				nPrice += kRow._CombinePrice;
		}
		return nPrice;
	}

	// The gold of taking the item's gems out and breaking them.
	public int GetRemoveGemPrice( DnItem kItem )
	{
		int nPrice = 0;
		foreach( THgem kRow in GetGemRows( kItem ) )
			nPrice += kRow._RemovePrice;
		return nPrice;
	}

	// The cash of taking the item's gems back into the bag.
	public int GetTakeBackGemPrice( DnItem kItem )
	{
		int nPrice = 0;
		foreach( THgem kRow in GetGemRows( kItem ) )
			nPrice += kRow._TakebackCash;
		return nPrice;
	}

	private static List<THgem> GetGemRows( DnItem kItem )
	{
		List<THgem> list = new List<THgem>();
		if( kItem == null )
			return list;
		foreach( DnItemNet.GemInfo kGem in kItem.mSocketGemList )
		{
			THgem kRow = Singleton<DnTableMng>.Instance.GetItem<THgem>( kGem.GemID, false );
			if( kRow != null )
				list.Add( kRow );
		}
		return list;
	}

	#endregion

	#region Request

	public void AddSocket( DnItem kItem )
	{
		if( kItem == null )
			return;
		DnReqItemOpenSocket kRequest = new DnReqItemOpenSocket();
		kRequest.m_nItemSerialID = kItem.UniqueID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.OPEN_SOCKET, kRequest );
	}

	// Sets the gem in the item's next empty socket.
	public void Equip( DnItem kBaseItem, DnItem kGem )
	{
		if( kBaseItem == null || kGem == null )
			return;
		DnReqItemAddGem kRequest = new DnReqItemAddGem();
		kRequest.m_nItemSerialID = kBaseItem.UniqueID;
		kRequest.m_nGemItemSerialID = kGem.UniqueID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.ADD_GEM, kRequest );
	}

	// Mixes the gems given (the empty places left out) into one.
	public void GemMix( DnItem kGem1, DnItem kGem2, DnItem kGem3 )
	{
		List<long> listGem = new List<long>();
		foreach( DnItem kGem in new DnItem[] { kGem1, kGem2, kGem3 } )
		{
			if( kGem != null )
				listGem.Add( kGem.UniqueID );
		}

		DnReqItemMixGem kRequest = new DnReqItemMixGem();
		kRequest.m_nGemItems = listGem.ToArray();
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.MIX_GEM, kRequest );
	}

	// Takes the item's gems out; they break.
	public void RemoveGem( DnItem kItem )
	{
		DnReqItemRemoveGem kRequest = new DnReqItemRemoveGem();
		kRequest.m_nItemSerialID = kItem.UniqueID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.REMOVE_GEM, kRequest );
	}

	// Takes the item's gems back into the bag.
	public void ReturnGem( DnItem kItem )
	{
		DnReqItemReturnGem kRequest = new DnReqItemReturnGem();
		kRequest.m_nItemSerialID = kItem.UniqueID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.RETURN_GEM, kRequest );
	}

	#endregion

	#region Response

	// The held item of the serial: in the bag, or worn by one of the player's characters.
	private static DnItem FindItem( long nSerialID )
	{
		DnItem kItem = Task<PlayerTask>.Instance.Inventory.GetFindItemUniqueID( nSerialID );
		return kItem != null ? kItem : DnItem.FindFromUniqueID( nSerialID );
	}

	private static void ShowError( int nResult )
	{
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.OPEN_SOCKET)]
	void OnResItemOpenSocket( DnResItemOpenSocket kResponse )
	{
		Debug.Log( string.Format( "[OPEN_SOCKET] RESULT : {0}/{1}", kResponse.m_nResult, kResponse.m_nSocketCount ) );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		Task<PlayerTask>.Instance.Inventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		DnItem kItem = FindItem( kResponse.m_nItemSerialID );
		if( kItem != null )
			kItem.SocketCount = kResponse.m_nSocketCount;

		if( GemRemoveUI.Instance != null )
			GemRemoveUI.Instance.OnRecv();
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.ADD_GEM)]
	void OnResItemAddGem( DnResItemAddGem kResponse )
	{
		Debug.Log( string.Format( "[ADD_GEM] RESULT : {0}", kResponse.m_nResult ) );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		DnItem kItem = FindItem( kResponse.m_nItemSerialID );
		DnItem kGem = kInventory.GetFindItemUniqueID( kResponse.m_nGemItemSerialID );
		if( kItem == null )
			return;

		// The power before the gem, which the gem screen's notice compares with the power after it.
		Task<PlayerTask>.Instance.SetMyAllBattlePoint();
		if( kGem != null )
		{
			DnItemNet.GemInfo kInfo = new DnItemNet.GemInfo();
			kInfo.GemID = kGem.m_nClassID;
			kInfo.GemEnchant = (byte)kGem.EnchantCount;
			kItem.mSocketGemList.Add( kInfo );

			// One gem of the stack goes into the socket.
			if( kGem.m_nCount > 1 )
				--kGem.m_nCount;
			else
				kInventory.RemoveItem( kGem.UniqueID );
		}

		ItemTask.RefreshEquipState( kItem );

		if( EquipGemInfoUI.Instance != null )
			EquipGemInfoUI.Instance.OnComplete( kItem );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.MIX_GEM)]
	void OnResItemMixGem( DnResItemMixGem kResponse )
	{
		Debug.Log( string.Format( "[MIX_GEM] RESULT : {0}", kResponse.m_nResult ) );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );

		// Each gem named was used up once.
		foreach( long nSerialID in kResponse.m_nGemItems )
		{
			DnItem kGem = kInventory.GetFindItemUniqueID( nSerialID );
			if( kGem == null )
				continue;
			if( kGem.m_nCount > 1 )
				--kGem.m_nCount;
			else
				kInventory.RemoveItem( nSerialID );
		}

		DnItem kResult = null;
		if( kInventory.SetItem( kResponse.m_kResultGem ) )
			kResult = kInventory.GetFindItemUniqueID( kResponse.m_kResultGem.SerialID );

		if( GemMixUI.Instance != null )
			GemMixUI.Instance.OnComplete( kResult );
	}

	// The item's gems broke: it has none left.
	[DnRPC_Item(DnProtocol.eSubCommand_Item.REMOVE_GEM)]
	void OnResItemRemoveGem( DnResItemRemoveGem kResponse )
	{
		Debug.Log( string.Format( "[REMOVE_GEM] RESULT : {0}", kResponse.m_nResult ) );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		OnGemsOut( kResponse.m_nItemSerialID );
	}

	// The item's gems came back into the bag.
	[DnRPC_Item(DnProtocol.eSubCommand_Item.RETURN_GEM)]
	void OnResItemReturnGem( DnResItemReturnGem kResponse )
	{
		Debug.Log( string.Format( "[RETURN_GEM] RESULT : {0}", kResponse.m_nResult ) );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		foreach( DnItemNet kNet in kResponse.m_kReturnItemNets )
			kInventory.SetItem( kNet );
		OnGemsOut( kResponse.m_nItemSerialID );
	}

	private static void OnGemsOut( long nSerialID )
	{
		DnItem kItem = FindItem( nSerialID );
		if( kItem != null )
		{
			kItem.mSocketGemList.Clear();
			ItemTask.RefreshEquipState( kItem );
		}

		if( GemRemoveUI.Instance != null )
			GemRemoveUI.Instance.OnRecv();
		ItemTask.BroadcastRefresh( null );
	}

	#endregion
}
