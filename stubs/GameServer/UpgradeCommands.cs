// Stand-in for the game server's commands that work on an item itself (Item main command): the
// enchant by materials (ENCHANT_ITEM_2) and the older one by an enchant stone (ENCHANT_ITEM), the
// grade upgrade by a craft recipe (UPGRADE_2) and the older one by a second item (UPGRADE), the
// sockets and their gems (OPEN_SOCKET, ADD_GEM, MIX_GEM, REMOVE_GEM, RETURN_GEM), the runes of a
// character (MAKE_RUNE, CHANGE_RUNE, OPEN_RUNE_SLOT), breaking items up (CRAFT_BREAK_UP_ITEM),
// crafting (CRAFT_MAKE_UP_ITEM) and what can be crafted (IS_CRAFT_ITEM). The item keeps its enchant
// level and exp, its sockets and gems (DnItemNet); the costs come from the tables (GameTable) and
// are taken from the account's gold, cash and bag; a chance of a table (in ten-thousandths) is
// rolled by the settings' UpgradeRollSeed. Each needs a session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class UpgradeCommands
	{
		private ServerState m_kState;
		private ServerSettings m_kSettings;
		private Random m_kRandom;
		private int m_nRandomSeed;

		public UpgradeCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		//================================================================================//
		//	Enchant and upgrade															  //
		//================================================================================//

		/// <summary>
		/// The materials give the item their enchant exp (the item table's _EnchantExp a piece) for
		/// the gold of the next level's row a point; a roll of the row's jackpot and lucky rates adds
		/// the points times its modulus (ten-thousandths) as bonus exp (result 2 or 1, else 0). The
		/// item rises a level for each level's need its exp reaches, up to the table's top.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.ENCHANT_ITEM_2 )]
		private object OnEnchantItem2( GameRequest kRequest, DnReqItemEnchantItem_2 kPacket )
		{
			DnResItemEnchantItem_2 kResponse = new DnResItemEnchantItem_2();
			kResponse.m_nEnchantItemSerialID = kPacket.m_nBaseItemSerialID;
			DnItemNet kItem;
			THitem kRow;
			kResponse.m_nResult = _FindHeld( kRequest, kPacket.m_nBaseItemSerialID, out kItem, out kRow );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			THenchant kNext = _Enchant( kRow, kItem.Enchant + 1 );
			if( kNext == null || kPacket.m_nMaterialItemSerialIDs.Length == 0 || kPacket.m_nMaterialItemSerialIDs.Length != kPacket.m_nMaterialItemAmount.Length )
			{
				kResponse.m_nResult = ResultCode.NOT_USABLE;
				return kResponse;
			}

			int nScore = 0;
			for( int i = 0; i < kPacket.m_nMaterialItemSerialIDs.Length; ++i )
			{
				DnItemNet kMat = _Find( kAccount.Inventory, kPacket.m_nMaterialItemSerialIDs[i] );
				THitem kMatRow = kMat != null ? GameTable.Get<THitem>( kMat.ItemID ) : null;
				if( kMat == null || kMat == kItem || kMat.Count < kPacket.m_nMaterialItemAmount[i] || kPacket.m_nMaterialItemAmount[i] <= 0 )
					return _Refuse( kResponse, ResultCode.NOT_ENOUGH_ITEM );
				if( kMatRow == null || !kMatRow._EnchantMaterialYN )
					return _Refuse( kResponse, ResultCode.NOT_USABLE );
				nScore += kMatRow._EnchantExp * (int)kPacket.m_nMaterialItemAmount[i];
			}

			long nGold = (long)nScore * kNext._NeedGold;
			if( kAccount.Gold < nGold )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_GOLD );

			int nRoll = _Roll();
			if( nRoll < kNext._JackpotRate )
			{
				kResponse.m_nEnchantItemResult = 2;
				kResponse.m_nEnchantBonusExp = nScore * kNext._JackpotModulus / 10000;
			}
			else if( nRoll < kNext._JackpotRate + kNext._LuckyRate )
			{
				kResponse.m_nEnchantItemResult = 1;
				kResponse.m_nEnchantBonusExp = nScore * kNext._LuckyValueModulus / 10000;
			}

			List<DnItemNetDelete> listUsed = new List<DnItemNetDelete>();
			for( int i = 0; i < kPacket.m_nMaterialItemSerialIDs.Length; ++i )
				listUsed.Add( _Use( kAccount, _Find( kAccount.Inventory, kPacket.m_nMaterialItemSerialIDs[i] ), (short)kPacket.m_nMaterialItemAmount[i] ) );
			kAccount.Gold -= nGold;

			// The exp is counted from level 0; at the top level it stops at the top's need.
			int nExp = kItem.EnchantExp + nScore + kResponse.m_nEnchantBonusExp;
			int nNeed = 0;
			for( int nLevel = 1; nLevel <= kItem.Enchant; ++nLevel )
				nNeed += _Enchant( kRow, nLevel )._NeedEnchantExp;
			THenchant kLevel;
			while( ( kLevel = _Enchant( kRow, kItem.Enchant + 1 ) ) != null && nExp >= nNeed + kLevel._NeedEnchantExp )
			{
				nNeed += kLevel._NeedEnchantExp;
				++kItem.Enchant;
			}
			kItem.EnchantExp = kLevel != null ? nExp : nNeed;

			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nEnchantLevel = kItem.Enchant;
			kResponse.m_nEnchantExp = kItem.EnchantExp;
			kResponse.m_kUseMaterialItems = listUsed.ToArray();
			kResponse.m_kHeroFocusInfo = _FocusInfo( kAccount );
			return kResponse;
		}

		/// <summary>
		/// The older enchant: one enchant stone (the first row of the metallic table) and the gold of
		/// the next level's row; the row's lucky rate is the chance that the item rises a level.
		/// Stone and gold are spent either way. The reply's point is the chance of the level after.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.ENCHANT_ITEM )]
		private object OnEnchantItem( GameRequest kRequest, DnReqItemEnchantItem kPacket )
		{
			DnResItemEnchantItem kResponse = new DnResItemEnchantItem();
			kResponse.m_nEnchantItemSerialID = kPacket.m_nEnchantItemSerialID;
			kResponse.m_nMaterialItemSerialID = kPacket.m_nMaterialItemSerialID;
			DnItemNet kItem;
			THitem kRow;
			kResponse.m_nResult = _FindHeld( kRequest, kPacket.m_nEnchantItemSerialID, out kItem, out kRow );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nEnchantLevel = kItem.Enchant;
			THenchant kNext = _Enchant( kRow, kItem.Enchant + 1 );
			THmetallic kStone = GameTable.Find<THmetallic>( r => true );
			DnItemNet kMat = _Find( kAccount.Inventory, kPacket.m_nMaterialItemSerialID );
			if( kNext == null || kStone == null )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );
			if( kMat == null || kMat.ItemID != kStone._EncantStone )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_ITEM );
			if( kAccount.Gold < kNext._NeedGold )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_GOLD );

			_Use( kAccount, kMat, 1 );
			kAccount.Gold -= kNext._NeedGold;
			kResponse.m_bSuccess = _Roll() < kNext._LuckyRate;
			if( kResponse.m_bSuccess )
				++kItem.Enchant;

			THenchant kAfter = _Enchant( kRow, kItem.Enchant + 1 );
			kResponse.m_nCostGold = kNext._NeedGold;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nEnchantLevel = kItem.Enchant;
			kResponse.m_nEnchantPoint = (short)( kAfter != null ? kAfter._LuckyRate : 0 );
			return kResponse;
		}

		/// <summary>
		/// The item becomes what its craft recipe (the item table's _CraftRecipeID) makes, at enchant
		/// 0 with its sockets and gems, for the recipe's materials and gold.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.UPGRADE_2 )]
		private object OnUpgrade2( GameRequest kRequest, DnReqItemUpgrade_2 kPacket )
		{
			DnResItemUpgrade_2 kResponse = new DnResItemUpgrade_2();
			kResponse.m_nUpgradeItemSerialID = kPacket.m_nUpgradeItemSerialID;
			DnItemNet kItem;
			THitem kRow;
			kResponse.m_nResult = _FindHeld( kRequest, kPacket.m_nUpgradeItemSerialID, out kItem, out kRow );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			THcraftrecipe kRecipe = GameTable.Get<THcraftrecipe>( kRow._CraftRecipeID );
			if( kRecipe == null || GameTable.Get<THitem>( kRecipe._Result_ItemID ) == null )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );

			List<DnItemNetDelete> listUsed;
			kResponse.m_nResult = _Pay( kAccount, kRecipe._NeedGold, _Materials( kRecipe ), out listUsed );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			_Become( kItem, kRecipe._Result_ItemID );
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_kResultItem = kItem;
			kResponse.m_kUseMaterialItems = listUsed.ToArray();
			kResponse.m_kHeroFocusInfo = _FocusInfo( kAccount );
			return kResponse;
		}

		/// <summary>
		/// The older upgrade: a second bag item of the same grade is used up, and the item becomes
		/// one of what the recipes made from it give (_PrevEquipItem), drawn, for the gold of the
		/// first recipe of its sub type made from an item of its grade.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.UPGRADE )]
		private object OnUpgrade( GameRequest kRequest, DnReqItemUpgrade kPacket )
		{
			DnResItemUpgrade kResponse = new DnResItemUpgrade();
			kResponse.m_nUpgradeItemSerialID = kPacket.m_nUpgradeItemSerialID;
			kResponse.m_nMaterialItemSerialID = kPacket.m_nMaterialItemSerialID;
			DnItemNet kItem;
			THitem kRow;
			kResponse.m_nResult = _FindHeld( kRequest, kPacket.m_nUpgradeItemSerialID, out kItem, out kRow );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			DnItemNet kMat = _Find( kAccount.Inventory, kPacket.m_nMaterialItemSerialID );
			THitem kMatRow = kMat != null && kMat != kItem ? GameTable.Get<THitem>( kMat.ItemID ) : null;
			if( kMatRow == null )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_ITEM );

			List<THcraftrecipe> listResult = GameTable.FindAll<THcraftrecipe>( r => r._PrevEquipItem == kRow.TableID && GameTable.Get<THitem>( r._Result_ItemID ) != null );
			if( listResult.Count == 0 || kMatRow._ItemGrade != kRow._ItemGrade )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );

			THcraftrecipe kCost = GameTable.Find<THcraftrecipe>( r => r._ItemSubType == kRow._ItemSubType && r._PrevEquipItem != 0
				&& GameTable.Get<THitem>( r._PrevEquipItem ) != null && GameTable.Get<THitem>( r._PrevEquipItem )._ItemGrade == kRow._ItemGrade );
			long nGold = kCost != null ? kCost._NeedGold : 0;
			if( kAccount.Gold < nGold )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_GOLD );

			_Use( kAccount, kMat, kMat.Count );
			kAccount.Gold -= nGold;
			_Become( kItem, listResult[m_kState.NextRandom() % listResult.Count]._Result_ItemID );
			kResponse.m_nCostGold = nGold;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_kResultItem = kItem;
			return kResponse;
		}

		//================================================================================//
		//	Sockets and gems															  //
		//================================================================================//

		// One more socket, up to the item table's _MaxSocket, for its _SocketUnlockCash.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.OPEN_SOCKET )]
		private object OnOpenSocket( GameRequest kRequest, DnReqItemOpenSocket kPacket )
		{
			DnResItemOpenSocket kResponse = new DnResItemOpenSocket();
			kResponse.m_nItemSerialID = kPacket.m_nItemSerialID;
			DnItemNet kItem;
			THitem kRow;
			kResponse.m_nResult = _FindHeld( kRequest, kPacket.m_nItemSerialID, out kItem, out kRow );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			if( kItem.SocketCount >= kRow._MaxSocket )
				kResponse.m_nResult = ResultCode.SOCKET_FULL;
			else if( !_PayCash( kAccount, kRow._SocketUnlockCash ) )
				kResponse.m_nResult = ResultCode.NOT_ENOUGH_CASH;
			else
				++kItem.SocketCount;

			kResponse.m_nSocketCount = kItem.SocketCount;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			return kResponse;
		}

		// A gem of the bag that fits the item (the gem table's socket type) goes into an empty socket.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.ADD_GEM )]
		private object OnAddGem( GameRequest kRequest, DnReqItemAddGem kPacket )
		{
			DnResItemAddGem kResponse = new DnResItemAddGem();
			kResponse.m_nItemSerialID = kPacket.m_nItemSerialID;
			kResponse.m_nGemItemSerialID = kPacket.m_nGemItemSerialID;
			DnItemNet kItem;
			THitem kRow;
			kResponse.m_nResult = _FindHeld( kRequest, kPacket.m_nItemSerialID, out kItem, out kRow );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			DnItemNet kGem = _Find( kAccount.Inventory, kPacket.m_nGemItemSerialID );
			THgem kGemRow = kGem != null ? GameTable.Get<THgem>( kGem.ItemID ) : null;
			if( kGemRow == null )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_ITEM );
			if( ( kGemRow._SocketItemType != 0 && kGemRow._SocketItemType != kRow._ItemType ) || ( kGemRow._SocketItemSubType != 0 && kGemRow._SocketItemSubType != kRow._ItemSubType ) )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );
			if( kItem.Gems.Length >= kItem.SocketCount )
				return _Refuse( kResponse, ResultCode.SOCKET_FULL );

			DnItemNet.GemInfo kInfo = new DnItemNet.GemInfo();
			kInfo.GemID = kGem.ItemID;
			kInfo.GemEnchant = kGem.Enchant;
			kItem.Gems = _With( kItem.Gems, kInfo );
			_Use( kAccount, kGem, 1 );
			return kResponse;
		}

		/// <summary>
		/// One of each gem named goes into the mix, for the gems' mixing price (gem table); the mix
		/// gives a gem drawn from those of the next grade (all the gems must be of one grade).
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.MIX_GEM )]
		private object OnMixGem( GameRequest kRequest, DnReqItemMixGem kPacket )
		{
			DnResItemMixGem kResponse = new DnResItemMixGem();
			kResponse.m_nGemItems = kPacket.m_nGemItems;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			List<DnItemNet> listGem = new List<DnItemNet>();
			int nGrade = -1;
			long nGold = 0;
			foreach( long nSerialID in kPacket.m_nGemItems )
			{
				DnItemNet kGem = _Find( kAccount.Inventory, nSerialID );
				THgem kGemRow = kGem != null ? GameTable.Get<THgem>( kGem.ItemID ) : null;
				if( kGemRow == null || listGem.Contains( kGem ) )
					return _Refuse( kResponse, ResultCode.NOT_ENOUGH_ITEM );
				if( nGrade >= 0 && nGrade != GameTable.Get<THitem>( kGem.ItemID )._ItemGrade )
					return _Refuse( kResponse, ResultCode.NOT_USABLE );
				nGrade = GameTable.Get<THitem>( kGem.ItemID )._ItemGrade;
				nGold += kGemRow._CombinePrice;
				listGem.Add( kGem );
			}

			List<THitem> listNext = GameTable.FindAll<THitem>( r => r._ItemType == (int)DnItem.ItemType._Gem && r._ItemGrade == nGrade + 1 && GameTable.Get<THgem>( r.TableID ) != null );
			if( listGem.Count < 2 || listNext.Count == 0 )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );
			if( kAccount.Gold < nGold )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_GOLD );

			foreach( DnItemNet kGem in listGem )
				_Use( kAccount, kGem, 1 );
			kAccount.Gold -= nGold;
			kResponse.m_nCostGold = nGold;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_kResultGem = m_kState.AddItem( kAccount, listNext[m_kState.NextRandom() % listNext.Count].TableID );
			return kResponse;
		}

		// The item's gems are taken out and broken, for the gold of their removing price (gem table).
		[DnRPC_Item( DnProtocol.eSubCommand_Item.REMOVE_GEM )]
		private object OnRemoveGem( GameRequest kRequest, DnReqItemRemoveGem kPacket )
		{
			DnResItemRemoveGem kResponse = new DnResItemRemoveGem();
			kResponse.m_nItemSerialID = kPacket.m_nItemSerialID;
			DnItemNet kItem;
			THitem kRow;
			kResponse.m_nResult = _FindHeld( kRequest, kPacket.m_nItemSerialID, out kItem, out kRow );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			long nGold = 0;
			foreach( DnItemNet.GemInfo kGem in kItem.Gems )
				nGold += GameTable.Get<THgem>( kGem.GemID ) != null ? GameTable.Get<THgem>( kGem.GemID )._RemovePrice : 0;
			if( kItem.Gems.Length == 0 )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );
			if( kAccount.Gold < nGold )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_GOLD );

			kAccount.Gold -= nGold;
			kItem.Gems = new DnItemNet.GemInfo[0];
			kResponse.m_nCostGold = nGold;
			kResponse.m_nResultGold = kAccount.Gold;
			return kResponse;
		}

		// The item's gems come back into the bag, for the cash of their taking back (gem table).
		[DnRPC_Item( DnProtocol.eSubCommand_Item.RETURN_GEM )]
		private object OnReturnGem( GameRequest kRequest, DnReqItemReturnGem kPacket )
		{
			DnResItemReturnGem kResponse = new DnResItemReturnGem();
			kResponse.m_nItemSerialID = kPacket.m_nItemSerialID;
			DnItemNet kItem;
			THitem kRow;
			kResponse.m_nResult = _FindHeld( kRequest, kPacket.m_nItemSerialID, out kItem, out kRow );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			int nCash = 0;
			foreach( DnItemNet.GemInfo kGem in kItem.Gems )
				nCash += GameTable.Get<THgem>( kGem.GemID ) != null ? GameTable.Get<THgem>( kGem.GemID )._TakebackCash : 0;
			if( kItem.Gems.Length == 0 )
				kResponse.m_nResult = ResultCode.NOT_USABLE;
			else if( _BagSize( kAccount ) - kAccount.Inventory.Count < kItem.Gems.Length )
				kResponse.m_nResult = ResultCode.BAG_FULL;
			else if( !_PayCash( kAccount, nCash ) )
				kResponse.m_nResult = ResultCode.NOT_ENOUGH_CASH;
			else
			{
				List<DnItemNet> listGem = new List<DnItemNet>();
				foreach( DnItemNet.GemInfo kGem in kItem.Gems )
				{
					DnItemNet kNew = m_kState.AddItem( kAccount, kGem.GemID );
					kNew.Enchant = kGem.GemEnchant;
					listGem.Add( kNew );
				}
				kItem.Gems = new DnItemNet.GemInfo[0];
				kResponse.m_kReturnItemNets = listGem.ToArray();
			}
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			return kResponse;
		}

		//================================================================================//
		//	Runes																		  //
		//================================================================================//

		/// <summary>
		/// A rune of the rune recipe table: its plate (an item of the bag) and materials are used up
		/// for its gold, and the rune comes into the bag.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.MAKE_RUNE )]
		private object OnMakeRune( GameRequest kRequest, DnReqItemMakeRune kPacket )
		{
			DnResItemMakeRune kResponse = new DnResItemMakeRune();
			kResponse.m_nRecipeTableID = kPacket.m_nRecipeTableID;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			THrunerecipe kRecipe = GameTable.Get<THrunerecipe>( kPacket.m_nRecipeTableID );
			DnItemNet kPlate = _Find( kAccount.Inventory, kPacket.m_nPlateSerialID );
			if( kRecipe == null || GameTable.Get<THitem>( kRecipe._RuneID ) == null )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );
			if( kPlate == null || kPlate.ItemID != kRecipe._PlateID )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_ITEM );

			int[,] nMaterials = { { kRecipe._PlateID, 1 }, { kRecipe._Material1_ItemID, kRecipe._Material1_Amount }, { kRecipe._Material2_ItemID, kRecipe._Material2_Amount },
				{ kRecipe._Material3_ItemID, kRecipe._Material3_Amount }, { kRecipe._Material4_ItemID, kRecipe._Material4_Amount } };
			List<DnItemNetDelete> listUsed;
			kResponse.m_nResult = _Pay( kAccount, kRecipe._NeedGold, nMaterials, out listUsed );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			kResponse.m_nCostGold = kRecipe._NeedGold;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_kRuneItem = m_kState.AddItem( kAccount, kRecipe._RuneID );
			kResponse.m_kUseItems = listUsed.ToArray();
			return kResponse;
		}

		/// <summary>
		/// A rune of the bag goes into an open rune slot of the character (m_nItemSerialID), or the
		/// slot's rune comes back into the bag (serial 0); what was in the slot before comes back
		/// (m_kRuneItem).
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.CHANGE_RUNE )]
		private object OnChangeRune( GameRequest kRequest, DnReqItemChangeRune kPacket )
		{
			DnResItemChangeRune kResponse = new DnResItemChangeRune();
			kResponse.m_nCharacterID = kPacket.m_nCharacterID;
			kResponse.m_nRuneSlot = kPacket.m_nRuneSlot;
			kResponse.m_nItemSerialID = kPacket.m_nItemSerialID;
			Character kCharacter;
			DnRuneNet kSlot;
			kResponse.m_nResult = _RuneSlot( kRequest, kPacket.m_nCharacterID, kPacket.m_nRuneSlot, out kCharacter, out kSlot );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nRuneID = kSlot.m_nRuneID;
			DnItemNet kRune = _Find( kAccount.Inventory, kPacket.m_nItemSerialID );
			if( !kSlot.m_bOpen )
				return _Refuse( kResponse, ResultCode.SLOT_LOCKED );
			if( kPacket.m_nItemSerialID != 0 && ( kRune == null || GameTable.Get<THitem>( kRune.ItemID )._ItemType != (int)DnItem.ItemType._Rune ) )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );
			if( kRune == null && ( kSlot.m_nRuneID == 0 || kAccount.Inventory.Count >= _BagSize( kAccount ) ) )
				return _Refuse( kResponse, kSlot.m_nRuneID == 0 ? ResultCode.NO_ITEM : ResultCode.BAG_FULL );

			int nOld = kSlot.m_nRuneID;
			kSlot.m_nRuneID = kRune != null ? kRune.ItemID : 0;
			if( kRune != null )
				_Use( kAccount, kRune, 1 );
			if( nOld != 0 )
			{
				DnItemNet kBack = m_kState.AddItem( kAccount, nOld );
				kResponse.m_kRuneItem = new DnItemNetSimple( kBack.SerialID, kBack.ItemID, kBack.Count );
			}
			kResponse.m_nRuneID = kSlot.m_nRuneID;
			return kResponse;
		}

		// A closed rune slot of the character opens for the settings' gold.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.OPEN_RUNE_SLOT )]
		private object OnOpenRuneSlot( GameRequest kRequest, DnReqItemOpenRuneSlot kPacket )
		{
			DnResItemOpenRuneSlot kResponse = new DnResItemOpenRuneSlot();
			kResponse.m_nCharacterID = kPacket.m_nCharacterID;
			kResponse.m_nRuneSlot = kPacket.m_nRuneSlot;
			kResponse.m_bAutoOpen = kPacket.m_bAutoOpen;
			Character kCharacter;
			DnRuneNet kSlot;
			kResponse.m_nResult = _RuneSlot( kRequest, kPacket.m_nCharacterID, kPacket.m_nRuneSlot, out kCharacter, out kSlot );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			if( kSlot.m_bOpen )
				return _Refuse( kResponse, ResultCode.ALREADY_TAKEN );
			if( kAccount.Gold < m_kSettings.RuneSlotOpenGold )
				return _Refuse( kResponse, ResultCode.NOT_ENOUGH_GOLD );

			kAccount.Gold -= m_kSettings.RuneSlotOpenGold;
			kSlot.m_bOpen = true;
			kResponse.m_nCostGold = m_kSettings.RuneSlotOpenGold;
			kResponse.m_nResultGold = kAccount.Gold;
			return kResponse;
		}

		//================================================================================//
		//	Break up and craft															  //
		//================================================================================//

		/// <summary>
		/// Each bag item named breaks into the rows of the break-up table of its type, sub type and
		/// grade, each an amount drawn between its least and most; the bag must have room for them.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.CRAFT_BREAK_UP_ITEM )]
		private object OnBreakUpItem( GameRequest kRequest, DnReqBreakUpItem kPacket )
		{
			DnResBreakUpItem kResponse = new DnResBreakUpItem();
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			List<DnItemNet> listItem = new List<DnItemNet>();
			Dictionary<int, int> dicGot = new Dictionary<int, int>();
			foreach( long nSerialID in kPacket.m_nItemUniqueIDs )
			{
				DnItemNet kItem = _Find( kAccount.Inventory, nSerialID );
				THitem kRow = kItem != null && !listItem.Contains( kItem ) ? GameTable.Get<THitem>( kItem.ItemID ) : null;
				List<THbreakup> listRow = kRow != null ? GameTable.FindAll<THbreakup>( r => r._ItemType == kRow._ItemType && r._ItemSubType == kRow._ItemSubType && r._ItemGrade == kRow._ItemGrade ) : null;
				if( kRow == null )
					return _Refuse( kResponse, ResultCode.NO_ITEM );
				if( listRow.Count == 0 )
					return _Refuse( kResponse, ResultCode.NOT_USABLE );
				listItem.Add( kItem );
				foreach( THbreakup kBreak in listRow )
				{
					int nAmount = kBreak._ResultItemAmount_Min + m_kState.NextRandom() % ( Math.Max( kBreak._ResultItemAmount_Max - kBreak._ResultItemAmount_Min, 0 ) + 1 );
					dicGot[kBreak._ResultItemID] = ( dicGot.ContainsKey( kBreak._ResultItemID ) ? dicGot[kBreak._ResultItemID] : 0 ) + nAmount;
				}
			}
			if( listItem.Count == 0 )
				return _Refuse( kResponse, ResultCode.NO_ITEM );
			if( _BagSize( kAccount ) - kAccount.Inventory.Count + listItem.Count < dicGot.Count )
				return _Refuse( kResponse, ResultCode.BAG_FULL );

			List<DnItemNetDelete> listUsed = new List<DnItemNetDelete>();
			foreach( DnItemNet kItem in listItem )
				listUsed.Add( _Use( kAccount, kItem, kItem.Count ) );
			List<DnItemNet> listGot = new List<DnItemNet>();
			foreach( KeyValuePair<int, int> kPair in dicGot )
			{
				if( kPair.Value > 0 )
					listGot.Add( m_kState.AddItem( kAccount, kPair.Key, (short)kPair.Value ) );
			}
			kResponse.m_kResultItems = listGot.ToArray();
			kResponse.m_kUseItems = listUsed.ToArray();
			return kResponse;
		}

		/// <summary>
		/// A craft recipe's materials and gold are spent and a roll decides: its special item by the
		/// special rate (result 1), its item by the success rate after it (result 0), or nothing
		/// (result 2).
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.CRAFT_MAKE_UP_ITEM )]
		private object OnMakeUpItem( GameRequest kRequest, DnReqMakeUpItem kPacket )
		{
			DnResMakeUpItem kResponse = new DnResMakeUpItem();
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			THcraftrecipe kRecipe = GameTable.Get<THcraftrecipe>( kPacket.m_nTableID );
			if( kRecipe == null || GameTable.Get<THitem>( kRecipe._Result_ItemID ) == null )
				return _Refuse( kResponse, ResultCode.NOT_USABLE );
			if( kAccount.Inventory.Count >= _BagSize( kAccount ) )
				return _Refuse( kResponse, ResultCode.BAG_FULL );

			List<DnItemNetDelete> listUsed;
			kResponse.m_nResult = _Pay( kAccount, kRecipe._NeedGold, _Materials( kRecipe ), out listUsed );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			int nRoll = _Roll();
			int nMade = 0;
			kResponse.m_nMakeUpItmeResult = 2;
			if( nRoll < kRecipe._SpecialSuccessRate && GameTable.Get<THitem>( kRecipe._SpecialResult_ItemID ) != null )
			{
				kResponse.m_nMakeUpItmeResult = 1;
				nMade = kRecipe._SpecialResult_ItemID;
			}
			else if( nRoll < kRecipe._SpecialSuccessRate + kRecipe._SuccessRate )
			{
				kResponse.m_nMakeUpItmeResult = 0;
				nMade = kRecipe._Result_ItemID;
			}
			if( nMade != 0 )
				kResponse.m_kResultItems = new DnItemNet[] { m_kState.AddItem( kAccount, nMade ) };
			kResponse.m_kUseItems = listUsed.ToArray();
			kResponse.m_nResultGold = kAccount.Gold;
			return kResponse;
		}

		// The items that a recipe (of a category) makes whose materials the bag holds.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.IS_CRAFT_ITEM )]
		private object OnIsCraftItem( GameRequest kRequest )
		{
			DnResIsCraftItem kResponse = new DnResIsCraftItem();
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			List<int> listID = new List<int>();
			foreach( THcraftrecipe kRecipe in GameTable.FindAll<THcraftrecipe>( r => r._CategoryID != 0 ) )
			{
				int[,] nMaterials = _Materials( kRecipe );
				bool bHeld = true;
				for( int i = 0; i < nMaterials.GetLength( 0 ); ++i )
					bHeld &= nMaterials[i, 0] == 0 || _Count( kRequest.Session.Account, nMaterials[i, 0] ) >= nMaterials[i, 1];
				if( bHeld && !listID.Contains( kRecipe._Result_ItemID ) )
					listID.Add( kRecipe._Result_ItemID );
			}
			kResponse.m_nCraftTableIDs = listID.ToArray();
			return kResponse;
		}

		//================================================================================//
		//	Helpers																		  //
		//================================================================================//

		private static int _Check( GameRequest kRequest )
		{
			return kRequest.Session == null ? ResultCode.NO_SESSION : ResultCode.SUCCESS;
		}

		private static T _Refuse<T>( T kResponse, int nResult )
		{
			typeof(T).GetField( "m_nResult" ).SetValue( kResponse, nResult );
			return kResponse;
		}

		// A roll from 0 to 9999 against a table's rate; UpgradeRollSeed (0: none) starts the rolls
		// again whenever it is set to another value.
		private int _Roll()
		{
			lock( m_kState.SyncRoot )
			{
				if( m_kRandom == null || m_nRandomSeed != m_kSettings.UpgradeRollSeed )
				{
					m_nRandomSeed = m_kSettings.UpgradeRollSeed;
					m_kRandom = m_nRandomSeed != 0 ? new Random( m_nRandomSeed ) : new Random();
				}
				return m_kRandom.Next( 10000 );
			}
		}

		// An item the account holds, in the bag or worn, with its item table row.
		private static int _FindHeld( GameRequest kRequest, long nSerialID, out DnItemNet kItem, out THitem kRow )
		{
			kItem = null;
			kRow = null;
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;

			Account kAccount = kRequest.Session.Account;
			kItem = _Find( kAccount.Inventory, nSerialID );
			foreach( Character kCharacter in kAccount.Characters )
				kItem = kItem ?? _Find( kCharacter.Equipment, nSerialID );
			kRow = kItem != null ? GameTable.Get<THitem>( kItem.ItemID ) : null;
			return kRow != null ? ResultCode.SUCCESS : ResultCode.NO_ITEM;
		}

		private static DnItemNet _Find( List<DnItemNet> list, long nSerialID )
		{
			return nSerialID == 0 ? null : list.Find( i => i.SerialID == nSerialID );
		}

		private static int _RuneSlot( GameRequest kRequest, long nCharacterID, byte nSlot, out Character kCharacter, out DnRuneNet kSlot )
		{
			kCharacter = kRequest.Session != null ? kRequest.Session.Account.FindCharacter( nCharacterID ) : null;
			kSlot = kCharacter != null && nSlot >= 1 && nSlot <= kCharacter.Runes.Length ? kCharacter.Runes[nSlot - 1] : null;
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;
			if( kCharacter == null )
				return ResultCode.NO_CHARACTER;
			return kSlot != null ? ResultCode.SUCCESS : ResultCode.SLOT_LOCKED;
		}

		// The enchant table's row of the item's grade and enchant type at that level.
		private static THenchant _Enchant( THitem kRow, int nLevel )
		{
			return kRow._EnchantType <= 0 ? null : GameTable.Find<THenchant>( r => r._ItemGrade == kRow._ItemGrade && r._EnchantType == kRow._EnchantType && r._EnchantCount == nLevel );
		}

		// The item becomes another of the item table, from enchant 0.
		private static void _Become( DnItemNet kItem, int nItemID )
		{
			kItem.ItemID = nItemID;
			kItem.Enchant = 0;
			kItem.EnchantExp = 0;
		}

		private static int[,] _Materials( THcraftrecipe r )
		{
			return new int[,] { { r._Material1_ItemID, r._Material1_Amount }, { r._Material2_ItemID, r._Material2_Amount }, { r._Material3_ItemID, r._Material3_Amount },
				{ r._Material4_ItemID, r._Material4_Amount }, { r._Material5_ItemID, r._Material5_Amount }, { r._Material6_ItemID, r._Material6_Amount },
				{ r._Material7_ItemID, r._Material7_Amount }, { r._Material8_ItemID, r._Material8_Amount }, { r._Material9_ItemID, r._Material9_Amount },
				{ r._Material10_ItemID, r._Material10_Amount } };
		}

		private static int _Count( Account kAccount, int nItemID )
		{
			int nCount = 0;
			foreach( DnItemNet kItem in kAccount.Inventory.FindAll( i => i.ItemID == nItemID ) )
				nCount += kItem.Count;
			return nCount;
		}

		/// <summary>
		/// Takes the gold and the materials ({ item id, amount } rows, id 0 for none) from the bag's
		/// stacks, all or nothing; listUsed tells what is left of each stack touched.
		/// </summary>
		private static int _Pay( Account kAccount, long nGold, int[,] nMaterials, out List<DnItemNetDelete> listUsed )
		{
			listUsed = new List<DnItemNetDelete>();
			for( int i = 0; i < nMaterials.GetLength( 0 ); ++i )
			{
				if( nMaterials[i, 0] != 0 && _Count( kAccount, nMaterials[i, 0] ) < nMaterials[i, 1] )
					return ResultCode.NOT_ENOUGH_ITEM;
			}
			if( kAccount.Gold < nGold )
				return ResultCode.NOT_ENOUGH_GOLD;

			for( int i = 0; i < nMaterials.GetLength( 0 ); ++i )
			{
				int nLeft = nMaterials[i, 0] != 0 ? nMaterials[i, 1] : 0;
				foreach( DnItemNet kItem in kAccount.Inventory.FindAll( s => s.ItemID == nMaterials[i, 0] ) )
				{
					if( nLeft <= 0 )
						break;
					int nTake = Math.Min( nLeft, kItem.Count );
					listUsed.Add( _Use( kAccount, kItem, (short)nTake ) );
					nLeft -= nTake;
				}
			}
			kAccount.Gold -= nGold;
			return ResultCode.SUCCESS;
		}

		// Takes nCount of the stack; the stack leaves the bag at 0.
		private static DnItemNetDelete _Use( Account kAccount, DnItemNet kItem, short nCount )
		{
			kItem.Count -= nCount;
			if( kItem.Count <= 0 )
				kAccount.Inventory.Remove( kItem );
			DnItemNetDelete kUsed = new DnItemNetDelete();
			kUsed.SerialID = kItem.SerialID;
			kUsed.Count = (short)Math.Max( 0, (int)kItem.Count );
			return kUsed;
		}

		// Spends the earned cash first, then the charged; false when the two do not reach it.
		private static bool _PayCash( Account kAccount, int nCash )
		{
			if( kAccount.ChargeCash + kAccount.GameCash < nCash )
				return false;
			int nFromGame = Math.Min( kAccount.GameCash, nCash );
			kAccount.GameCash -= nFromGame;
			kAccount.ChargeCash -= nCash - nFromGame;
			return true;
		}

		private static int _BagSize( Account kAccount )
		{
			return kAccount.MaxBaseInventory + kAccount.MaxClearRankInventory;
		}

		private static T[] _With<T>( T[] arr, T kAdd )
		{
			List<T> list = new List<T>( arr );
			list.Add( kAdd );
			return list.ToArray();
		}

		private static DnHeroFocusInfo[] _FocusInfo( Account kAccount )
		{
			List<DnHeroFocusInfo> list = new List<DnHeroFocusInfo>();
			foreach( Character kCharacter in kAccount.Characters )
			{
				DnHeroFocusInfo kFocus = new DnHeroFocusInfo();
				kFocus.m_nCharacterUnique = kCharacter.CharacterUnique;
				kFocus.m_bFocus = kCharacter.Focus;
				list.Add( kFocus );
			}
			return list.ToArray();
		}
	}
}
