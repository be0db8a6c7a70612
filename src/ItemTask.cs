using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of items: it fills the bag once the web login is made (Item/GET_INVENTORY) and takes
/// the replies that change the player's items (putting on and taking off, enchant, upgrade,
/// random boxes, the bag's size, cash buying), the treasure boxes and monthly goods the player
/// holds, what the last dungeon run picked up, and which items the player can craft. A change of
/// the bag is told by the messenger events "Refresh Item List" and "RefreshInvenCount".
/// </summary>
public class ItemTask : Task<ItemTask>, IDnNetMsg, IDnNetMsgWorker
{
	/// <summary>
	/// What the player picked up in the dungeon run: the items and the gold of the drops.
	/// </summary>
	public class PlayerDungeonItemInfo
	{
		private List<DnItem> m_listPickupItem = new List<DnItem>();
		public long mTotalDropGoldItem;

		public List<DnItem> GetDungeonPickupItem()
		{
			m_listPickupItem.RemoveAll( delegate( DnItem kItem ) { return kItem == null; } );
			return new List<DnItem>( m_listPickupItem );
		}

		public void AddPickupItem( DnItem kItem )
		{
			if( kItem != null && !m_listPickupItem.Contains( kItem ) )
				m_listPickupItem.Add( kItem );
		}

		public void AddDropGold( long nGold )
		{
			mTotalDropGoldItem += nGold;
		}
	}

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	// Treasure boxes by table ID.
	public Dictionary<int, DnTreasureBoxNet> m_dicTreasureNet = new Dictionary<int, DnTreasureBoxNet>();
	public List<DnMonthlyGoodsNet> m_arrMonthlyGoodsNet = new List<DnMonthlyGoodsNet>();
	public PlayerDungeonItemInfo mPlayerDungeonItemInfo = new PlayerDungeonItemInfo();

	// The items the player can craft now (item table IDs), null until the server told.
	private int[] m_nCraftTableIDs = null;
	private bool m_bInventoryRequested = false;

	public ItemTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		base.Initialize();
		m_dicTreasureNet.Clear();
		m_arrMonthlyGoodsNet.Clear();
		mPlayerDungeonItemInfo = new PlayerDungeonItemInfo();
		m_nCraftTableIDs = null;
		m_bInventoryRequested = false;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	public override void Process()
	{
		base.Process();

		// The bag is asked for once a web login is made, and again after the next one.
		if( !Singleton<PmNetworkManager>.Instance.IsLoginWeb )
		{
			m_bInventoryRequested = false;
			return;
		}
		if( m_bInventoryRequested )
			return;

		m_bInventoryRequested = true;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.GET_INVENTORY, new DnReqItemGetInventory() );
	}

	public void ResetPlayerDungeonItemInfo()
	{
		mPlayerDungeonItemInfo = new PlayerDungeonItemInfo();
	}

	#region Craft

	// Asks which items the player can craft with what is held (Item/IS_CRAFT_ITEM).
	public void ReqIsCraftItem()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.IS_CRAFT_ITEM, new DnReqIsCraftItem() );
	}

	public int[] GetCraftTableID()
	{
		return m_nCraftTableIDs;
	}

	// Whether something can be crafted, so the craft menu is marked.
	public bool isCraftRedFocus()
	{
		return m_nCraftTableIDs != null && m_nCraftTableIDs.Length > 0;
	}

	#endregion

	#region Cash buy

	/// <summary>
	/// Buys the cash buy row with real money. The platform's store takes the payment and hands
	/// back its receipt (Google Play's: "packageName", "orderId", "productId", "developerPayload",
	/// "type", "purchaseTime", "purchaseState", "purchaseToken", "signature", "originalJson"), which
	/// the server checks (System/CASH_BUY). Without a receipt the store is asked; there is no store
	/// on this platform, so the purchase stays unpaid and nothing is sent.
	/// </summary>
	public void RequestCashBuy( int nTableID, Dictionary<string, object> kReceipt )
	{
		if( kReceipt == null )
		{
			Debug.Log( string.Format( "[CASH_BUY] {0} : no store, not paid", nTableID ) );
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ) );
			return;
		}

		DnReqSystemCashBuy kRequest = new DnReqSystemCashBuy();
		kRequest.m_nPurchaseType = (byte)DnReqSystemCashBuy.PURCHASE_TYPE.GOOGLE_PLAY;
		kRequest.m_nTableID = nTableID;
		kRequest.m_nFenvirioPurchase = new byte[0];

		DnReqSystemCashBuy_GooglePlay kReceiptPacket = new DnReqSystemCashBuy_GooglePlay(
			GetString( kReceipt, "packageName" ), GetString( kReceipt, "orderId" ), GetString( kReceipt, "productId" ),
			GetString( kReceipt, "developerPayload" ), GetString( kReceipt, "type" ),
			kReceipt.ContainsKey( "purchaseTime" ) ? System.Convert.ToInt64( kReceipt["purchaseTime"] ) : 0L,
			kReceipt.ContainsKey( "purchaseState" ) ? System.Convert.ToByte( kReceipt["purchaseState"] ) : (byte)0,
			GetString( kReceipt, "purchaseToken" ), GetString( kReceipt, "signature" ), GetString( kReceipt, "originalJson" ) );

		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.CASH_BUY, kRequest, kReceiptPacket );
	}

	private static string GetString( Dictionary<string, object> dic, string szKey )
	{
		object value;
		return dic.TryGetValue( szKey, out value ) && value != null ? value.ToString() : string.Empty;
	}

	#endregion

	#region Helpers

	/// <summary>
	/// The used-up items of a reply: each names the count left of the item (0: it is gone).
	/// </summary>
	public static void ApplyUsedItems( DnItemNetDelete[] kUsedItems )
	{
		if( kUsedItems == null )
			return;
		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		foreach( DnItemNetDelete kUsed in kUsedItems )
		{
			if( kUsed == null )
				continue;
			DnItem kItem = kInventory.GetFindItemUniqueID( kUsed.SerialID );
			if( kItem == null )
				continue;
			if( kUsed.Count <= 0 )
				kInventory.RemoveItem( kUsed.SerialID );
			else
				kItem.m_nCount = kUsed.Count;
		}
	}

	/// <summary>
	/// After a change of the item: when the local character wears it, the character's values and
	/// what the server holds it wears are worked out again.
	/// </summary>
	public static void RefreshEquipState( DnItem kItem )
	{
		DnActor kActor = DnActor.s_LocalActor;
		if( kItem == null || kActor == null || kActor.PartsBody == null || !kActor.PartsBody.IsEquipItem( kItem ) )
			return;

		DnActorBaseNet kNet = Task<PlayerTask>.Instance.GetActorBaseNet( kActor.UniqueID );
		if( kNet != null )
			kNet.ResetItemNet( kActor.GetItemNets() );
		kActor.State.UpdateState();
	}

	// Tells the screens that the bag changed.
	public static void BroadcastRefresh( DnItem kItem )
	{
		EtMessenger<DnItem>.Broadcast( "Refresh Item List", kItem, MessengerMode.DONT_REQUIRE_LISTENER );
		EtMessenger.Broadcast( "RefreshInvenCount", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	private static bool CheckResult( string szCommand, int nResult )
	{
		Debug.Log( string.Format( "[{0}] RESULT : {1}", szCommand, nResult ) );
		if( nResult == (int)DnProtocol.eResult.SUCCESS )
			return true;
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
		return false;
	}

	#endregion

	#region Response

	// An item used as a dungeon run starts (DungeonStartItemUseUI) leaves the bag.
	[DnRPC_Item( DnProtocol.eSubCommand_Item.DUNGEON_USE_ITEM )]
	private void OnResDungeonUseItem( DnResItemDungeonUseItem kResponse )
	{
		if( !CheckResult( "DUNGEON_USE_ITEM", kResponse.m_nResult ) )
			return;

		ApplyUsedItems( kResponse.m_kUseItem );
		BroadcastRefresh( null );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.GET_INVENTORY)]
	void OnResItemGetInventory( DnResItemGetInventory kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		Task<PlayerTask>.Instance.Inventory.SetItemList( kResponse.m_kInventory );
		BroadcastRefresh( null );
	}

	/// <summary>
	/// The items a character put on and took off: each item goes from where it is (the bag or the
	/// character) to the other place, with the state the reply gives it.
	/// </summary>
	[DnRPC_Item(DnProtocol.eSubCommand_Item.CHANGE_ITEM)]
	void OnResItemChangeItem( DnResItemChangeItem kResponse )
	{
		if( !CheckResult( "CHANGE_ITEM", kResponse.m_nResult ) )
			return;

		Singleton<FocusManager>.Instance.SetFocusInfo( kResponse.m_kHeroFocusInfo );

		DnActor kActor = CSmartList<DnActor>.FindFromUniqueID( kResponse.CharaterUnique );
		if( kActor == null || kActor.PartsBody == null )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		List<KeyValuePair<DnItem, DnItemNet>> listOn = new List<KeyValuePair<DnItem, DnItemNet>>();
		List<KeyValuePair<DnItem, DnItemNet>> listOff = new List<KeyValuePair<DnItem, DnItemNet>>();

		foreach( DnItemNet kNet in new DnItemNet[] { kResponse.m_kInventoryItemNet, kResponse.m_kEquipItemNet } )
		{
			if( kNet == null || kNet.SerialID == 0 )
				continue;

			DnItem kBagItem = kInventory.TakeItem( kNet.SerialID );
			if( kBagItem != null )
			{
				listOn.Add( new KeyValuePair<DnItem, DnItemNet>( kBagItem, kNet ) );
				continue;
			}

			DnItem kWorn = kActor.PartsBody.GetEquipItemList().Find( delegate( DnItem kItem ) { return kItem.UniqueID == kNet.SerialID; } );
			if( kWorn != null )
				listOff.Add( new KeyValuePair<DnItem, DnItemNet>( kWorn, kNet ) );
		}

		foreach( KeyValuePair<DnItem, DnItemNet> pair in listOff )
		{
			kActor.PartsBody.UnEquipItem( pair.Key, false );
			pair.Key.SetItemNet( pair.Value );
			kInventory.AddItem( pair.Key );
		}
		foreach( KeyValuePair<DnItem, DnItemNet> pair in listOn )
		{
			pair.Key.SetItemNet( pair.Value );
			kActor.PartsBody.EquipFromItem( pair.Key, false );
		}

		DnActorBaseNet kBaseNet = Task<PlayerTask>.Instance.GetActorBaseNet( kActor.UniqueID );
		if( kBaseNet != null )
			kBaseNet.ResetItemNet( kActor.GetItemNets() );
		kActor.State.UpdateState();
		if( CharInfoUI._IS_INSTANCED )
			CharInfoUI.Instance.RefreshCharDetailInfo();

		BroadcastRefresh( null );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.SELL_ITEM)]
	void OnResItemSell( DnResItemSell kResponse )
	{
		if( !CheckResult( "SELL_ITEM", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		DnCard kCard = kInventory.GetSkillCardList().Find( c => c.uniqueID == kResponse.m_nSerialID );
		kInventory.RemoveItem( kResponse.m_nSerialID );
		BroadcastRefresh( null );
		// A sold card leaves the card screen: its list is built again and its card's panel closes.
		if( kCard != null && SkillCardUI.Instance != null )
		{
			SkillCardUI.Instance.RefreshList( kCard );
			if( SkillCardInfoUI.Instance != null )
				SkillCardInfoUI.Instance.Close();
		}
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.ENCHANT_ITEM_2)]
	void OnResItemEnchantItem2( DnResItemEnchantItem_2 kResponse )
	{
		if( !CheckResult( "ENCHANT_ITEM_2", kResponse.m_nResult ) )
			return;

		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		ApplyUsedItems( kResponse.m_kUseMaterialItems );
		Singleton<FocusManager>.Instance.SetFocusInfo( kResponse.m_kHeroFocusInfo );

		// The screen sets the item's new level and exp itself while it shows the gauge.
		if( EnchantInfoUI.Instance != null )
			EnchantInfoUI.Instance.OnEnchantComplete( kResponse );

		EtMessenger.Broadcast( "RefreshInvenCount", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	/// <summary>
	/// The older enchant by an enchant stone (EnchantUI): the stone and the gold are spent, and the
	/// item rose a level or stayed; the result shows either way and the enchant screen shows the
	/// next cost.
	/// </summary>
	[DnRPC_Item(DnProtocol.eSubCommand_Item.ENCHANT_ITEM)]
	void OnResItemEnchantItem( DnResItemEnchantItem kResponse )
	{
		if( !CheckResult( "ENCHANT_ITEM", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		DnItem kStone = kInventory.GetFindItemUniqueID( kResponse.m_nMaterialItemSerialID );
		if( kStone != null && kStone.m_nCount > 1 )
			--kStone.m_nCount;
		else if( kStone != null )
			kInventory.RemoveItem( kResponse.m_nMaterialItemSerialID );

		DnItem kItem = kInventory.GetFindItemUniqueID( kResponse.m_nEnchantItemSerialID ) ?? DnItem.FindFromUniqueID( kResponse.m_nEnchantItemSerialID );
		if( kItem != null )
		{
			int nPreValue = kItem.attackValue > 0 ? kItem.attackValue : kItem.defenceValue;
			kItem.Enchant( kResponse.m_nEnchantLevel );
			RefreshEquipState( kItem );
			if( kResponse.m_bSuccess )
				EnchantResultUI2.Instance.Success( kItem, nPreValue );
			else
				EnchantResultUI2.Instance.Fail( kItem );

			Singleton<DnEnchantItem>.Instance.SetItem( kItem );
			if( EnchantUI.Instance != null )
				EnchantUI.Instance.SetItem( kItem );
		}
		BroadcastRefresh( null );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.UPGRADE)]
	void OnResItemUpgrade( DnResItemUpgrade kResponse )
	{
		if( !CheckResult( "UPGRADE", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		kInventory.RemoveItem( kResponse.m_nMaterialItemSerialID );
		if( kResponse.m_kResultItem.SerialID != kResponse.m_nUpgradeItemSerialID )
			kInventory.RemoveItem( kResponse.m_nUpgradeItemSerialID );

		// The screen puts the upgraded item into the bag and shows it.
		if( UpgradeInfoUI.Instance != null )
			UpgradeInfoUI.Instance.OnUpgradeComplete( kResponse.m_kResultItem );
		else
			kInventory.SetItem( kResponse.m_kResultItem );

		EtMessenger.Broadcast( "RefreshInvenCount", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.UPGRADE_2)]
	void OnResItemUpgrade2( DnResItemUpgrade_2 kResponse )
	{
		if( !CheckResult( "UPGRADE_2", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		ApplyUsedItems( kResponse.m_kUseMaterialItems );
		Singleton<FocusManager>.Instance.SetFocusInfo( kResponse.m_kHeroFocusInfo );

		if( kResponse.m_kResultItem.SerialID != kResponse.m_nUpgradeItemSerialID )
			kInventory.RemoveItem( kResponse.m_nUpgradeItemSerialID );

		// An upgraded item that a character wears is changed where it is.
		DnItem kWorn = kInventory.GetFindItemUniqueID( kResponse.m_kResultItem.SerialID ) == null ? DnItem.FindFromUniqueID( kResponse.m_kResultItem.SerialID ) : null;
		if( kWorn != null && kWorn.m_nClassID == kResponse.m_kResultItem.ItemID )
		{
			kWorn.SetItemNet( kResponse.m_kResultItem );
			RefreshEquipState( kWorn );
		}
		else
		{
			kInventory.SetItem( kResponse.m_kResultItem );
		}

		if( ItemUpgradeUI._IS_INSTANCED )
			ItemUpgradeUI.Instance.OnClose();

		SuccessInfoPopUI kPopup = MonoSingleton<UIManager>.instance.OpenUI( UIList.SuccessInfoPopUI ) as SuccessInfoPopUI;
		if( kPopup != null )
			kPopup.SetItem( kResponse.m_kResultItem.SerialID, SuccessInfoPopUI.SUCCESS_INFO_POPUP_TYPE.SUCCESS_INFO_POPUP_UPGRADE, 0f );

		BroadcastRefresh( null );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.RANDOMBOX_ITEM)]
	void OnResItemRandomboxItem( DnResItemRandomboxItem kResponse )
	{
		if( !CheckResult( "RANDOMBOX_ITEM", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetWealth( kResponse.m_nResultGold, kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash, kResponse.m_nResultStar );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, kResponse.m_nResultKey );

		// The box's stack goes down to the count left.
		DnItem kBox = kInventory.GetFindItemUniqueID( kResponse.m_nRandomBoxSerialID );
		if( kBox != null )
		{
			if( kResponse.m_nRandobBoxCount <= 0 )
				kInventory.RemoveItem( kResponse.m_nRandomBoxSerialID );
			else
				kBox.m_nCount = kResponse.m_nRandobBoxCount;
		}

		List<DnItem> listItem = new List<DnItem>();
		foreach( DnItemNet kNet in kResponse.m_kItemNet )
		{
			if( kInventory.SetItem( kNet ) )
			{
				DnItem kItem = kInventory.GetFindItemUniqueID( kNet.SerialID );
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

		BroadcastRefresh( null );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.RESET_TREASURE_BOX)]
	void OnResTreasureBoxReset( DnResTreasureBoxReset kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		foreach( DnTreasureBoxNet kBox in m_dicTreasureNet.Values )
		{
			if( kBox.m_nType == kResponse.m_kTreasureBoxInfo.m_nType )
			{
				kBox.Set( kResponse.m_kTreasureBoxInfo );
				return;
			}
		}
		m_dicTreasureNet[GameModifire.REGULAR_TREASURE_BOX_TABLE_ID + m_dicTreasureNet.Count] = kResponse.m_kTreasureBoxInfo;
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.IS_CRAFT_ITEM)]
	void OnResIsCraftItem( DnResIsCraftItem kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		m_nCraftTableIDs = kResponse.m_nCraftTableIDs != null ? kResponse.m_nCraftTableIDs : new int[0];
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.DELETE_ITEM)]
	void OnResItemDeleteItem( DnResItemDeleteItem kResponse )
	{
		if( !CheckResult( "DELETE_ITEM", kResponse.m_nResult ) )
			return;

		Task<PlayerTask>.Instance.Inventory.RemoveItem( kResponse.ItemUnique );
		BroadcastRefresh( null );
	}

	/// <summary>
	/// A dye used on a character: the server keeps the colour of the part, and the dye's stack
	/// goes down to what is left of it (the popup that used it closes).
	/// </summary>
	[DnRPC_Char(DnProtocol.eSubCommand_Char.CHANGE_COLOR)]
	void OnResCharChangeColor( DnResCharChangeColor kResponse )
	{
		if( !CheckResult( "CHANGE_COLOR", kResponse.m_nResult ) )
			return;

		Debug.Log( string.Format( "[CHANGE_COLOR] {0} : part {1} colour {2:X8}", kResponse.m_nCharacterUnique, kResponse.m_nColorPart, kResponse.m_nChangeColor ) );
		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		DnItem kDye = kInventory.GetFindItemUniqueID( kResponse.m_nUseItemSerialID );
		if( kDye != null && kResponse.m_nUseItemRemainCount <= 0 )
			kInventory.RemoveItem( kResponse.m_nUseItemSerialID );
		else if( kDye != null )
			kDye.m_nCount = kResponse.m_nUseItemRemainCount;

		if( MonoSingleton<UIManager>.instance.IsActiveUI( UIList.ItemInfoPopUI ) )
			MonoSingleton<UIManager>.instance.CloseUI( UIList.ItemInfoPopUI );
		BroadcastRefresh( null );
	}

	// The avatars the account has unsealed: the hero book and the equipment panel follow.
	[DnRPC_Char(DnProtocol.eSubCommand_Char.UNSEAL_AVATAR_LIST)]
	void OnResUnSealAvatarList( DnResUnSealAvatarList kResponse )
	{
		if( !CheckResult( "UNSEAL_AVATAR_LIST", kResponse.m_nResult ) )
			return;

		Dictionary<int, int> dicAvatar = Task<PlayerTask>.Instance.UnSealAvatars;
		foreach( int nAvatarID in kResponse.UnSealAvatar )
		{
			if( !dicAvatar.ContainsKey( nAvatarID ) )
				dicAvatar.Add( nAvatarID, 1 );
		}
		EtMessenger.Broadcast( "RefreshAvatar", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	// An avatar unsealed: the reply names neither the avatar nor the materials it took, so the
	// list and the bag are asked for again.
	[DnRPC_Char(DnProtocol.eSubCommand_Char.UNSEAL_AVATAR)]
	void OnResUnSealAvatar( DnResUnSealAvatar kResponse )
	{
		if( !CheckResult( "UNSEAL_AVATAR", kResponse.m_nResult ) )
			return;

		Task<PlayerTask>.Instance.SetHeroBookFocusInfo( kResponse.m_HeroCollectionFocus );
		RequestAvatarList();
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.GET_INVENTORY, new DnReqItemGetInventory() );
	}

	public void RequestAvatarList()
	{
		DnReqUnSealAvatarList kRequest = new DnReqUnSealAvatarList();
		kRequest.m_nAccountUnique = Singleton<PmNetworkManager>.Instance.AccountUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.UNSEAL_AVATAR_LIST, kRequest );
	}

	// An avatar put on a character from the hero book.
	[DnRPC_Char(DnProtocol.eSubCommand_Char.EQUIP_AVATAR)]
	void OnResEquipAvatar( DnResEquipAvatar kResponse )
	{
		if( !CheckResult( "EQUIP_AVATAR", kResponse.m_nResult ) )
			return;
		Debug.Log( string.Format( "[EQUIP_AVATAR] {0} : {1}", kResponse.m_nCharacterUnique, kResponse.m_nAvatarID ) );
		Task<PlayerTask>.Instance.SetAvatarID( kResponse.m_nCharacterUnique, kResponse.m_nAvatarID );
		EtMessenger.Broadcast( "RefreshAvatar", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Char(DnProtocol.eSubCommand_Char.DISARMAMENT_AVATAR)]
	void OnResDisarmamentAvatar( DnResDisarmamentAvatar kResponse )
	{
		if( !CheckResult( "DISARMAMENT_AVATAR", kResponse.m_nResult ) )
			return;
		Task<PlayerTask>.Instance.SetAvatarID( kResponse.m_nCharacterUnique, 0 );
		EtMessenger.Broadcast( "RefreshAvatar", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	// An avatar a level up: the bag is asked for again for the item it took.
	[DnRPC_Char(DnProtocol.eSubCommand_Char.UPGRADE_AVATAR)]
	void OnResUpgradeAvatar( DnResUpgradeAvatar kResponse )
	{
		if( !CheckResult( "UPGRADE_AVATAR", kResponse.m_nResult ) )
			return;
		Task<PlayerTask>.Instance.UnSealAvatars[kResponse.m_nAvatarID] = kResponse.m_nAvatarLevel;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.GET_INVENTORY, new DnReqItemGetInventory() );
		EtMessenger.Broadcast( "RefreshAvatar", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	// Whether a character shows its avatar: the equipment panel's switch follows.
	[DnRPC_Char(DnProtocol.eSubCommand_Char.CHANGE_SHOW_AVATAR)]
	void OnResCharChangeShowAvatar( DnResCharChangeShowAvatar kResponse )
	{
		if( !CheckResult( "CHANGE_SHOW_AVATAR", kResponse.m_nResult ) )
			return;

		EquipInfoParentUI kPanel = Object.FindObjectOfType( typeof(EquipInfoParentUI) ) as EquipInfoParentUI;
		if( kPanel != null )
			kPanel.OnRes_ChangeAvatar( kResponse.m_bShowAvatar );
	}

	[DnRPC_System(DnProtocol.eSubCommand_System.INVENTORY_UPGRADE)]
	void OnResSystemInventoryUpgrade( DnResSystemInventoryUpgrade kResponse )
	{
		if( !CheckResult( "INVENTORY_UPGRADE", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.BaseInvenCount = kResponse.m_nUpgradeInventoryCount;
		kInventory.SetGold( kInventory.Gold - kResponse.m_nCostGold );
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );

		if( InvenMessageBox02.Instance != null && InvenMessageBox02.Instance.gameObject.activeSelf )
			InvenMessageBox02.Instance.Close();

		BroadcastRefresh( null );
	}

	[DnRPC_System(DnProtocol.eSubCommand_System.CASH_BUY)]
	void OnResSystemCashBuy( DnResSystemCashBuy kResponse )
	{
		if( !CheckResult( "CASH_BUY", kResponse.m_nResult ) )
			return;

		PlayerTask kPlayer = Task<PlayerTask>.Instance;
		kPlayer.Inventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		kPlayer.VIPPoint = kResponse.m_nVipPoint;

		// A grade that the points now reach is asked for (System/VIP_GRADE_UP; VipSystemTask takes
		// the reply and sets the grade) and shown, as VipSystemTask does after its test points.
		int nGrade = 0;
		DnVipSystem.GetVipGrade( kPlayer.VIPPoint, ref nGrade );
		if( nGrade > kPlayer.VIPGrade )
		{
			DnReqVipGradeUp kGradeUp = new DnReqVipGradeUp();
			kGradeUp.m_nVipGrade = nGrade;
			Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.VIP_GRADE_UP, kGradeUp );

			VIPGradeUI kGradeUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.VIPGradeUI ) as VIPGradeUI;
			if( kGradeUI )
				kGradeUI.Open( DnVipSystem.GetVipResource( nGrade ) );
		}

		if( kResponse.m_kMonthlyGoodsInfo != null && kResponse.m_kMonthlyGoodsInfo.m_nMonthlyType != 0 )
		{
			m_arrMonthlyGoodsNet.RemoveAll( delegate( DnMonthlyGoodsNet kGoods ) { return kGoods.m_nMonthlyType == kResponse.m_kMonthlyGoodsInfo.m_nMonthlyType; } );
			m_arrMonthlyGoodsNet.Add( kResponse.m_kMonthlyGoodsInfo );
		}
	}

	#endregion
}
