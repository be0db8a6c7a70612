// Stand-in for the game server's commands on the player's items: putting on and taking off
// (Item/CHANGE_ITEM), selling (SELL_ITEM), deleting (DELETE_ITEM), opening a random box
// (RANDOMBOX_ITEM), a bigger bag (System/INVENTORY_UPGRADE), dyeing a character (Char/CHANGE_COLOR),
// the ranking of an item's kind (Search/SEARCH_ITEM_LIST, with Social/GET_NICKNAME for the names it
// shows), and the avatars (Char: UNSEAL_AVATAR_LIST, UNSEAL_AVATAR, EQUIP_AVATAR, DISARMAMENT_AVATAR,
// UPGRADE_AVATAR, CHANGE_SHOW_AVATAR). The bag is the account's (Account.Inventory), what a
// character wears its own (Character.Equipment); prices, contents and costs come from the item
// tables the client ships (GameTable). Each needs a session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class InventoryCommands
	{
		// Rows of a page of the item ranking.
		public const int RANKING_PAGE_SIZE = 10;

		private ServerState m_kState;

		public InventoryCommands( ServerState kState )
		{
			m_kState = kState;
		}

		//================================================================================//
		//	Items																		  //
		//================================================================================//

		/// <summary>
		/// Puts a bag item on the character (what it wore in that place goes to the bag), or takes a
		/// worn item off into the bag. The reply gives both items in their new places.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.CHANGE_ITEM )]
		private object OnChangeItem( GameRequest kRequest, DnReqItemChangeItem kPacket )
		{
			DnResItemChangeItem kResponse = new DnResItemChangeItem();
			kResponse.CharaterUnique = kPacket.CharaterUnique;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			Character kCharacter = kAccount.FindCharacter( kPacket.CharaterUnique );
			if( kCharacter == null )
			{
				kResponse.m_nResult = ResultCode.NO_CHARACTER;
				return kResponse;
			}

			DnItemNet kOn = _Find( kAccount.Inventory, kPacket.m_kInventoryItemNet.SerialID );
			DnItemNet kOff = _Find( kCharacter.Equipment, kPacket.m_kEquipItemNet.SerialID );
			if( ( kOn == null && kPacket.m_kInventoryItemNet.SerialID != 0 ) || ( kOff == null && kPacket.m_kEquipItemNet.SerialID != 0 ) || ( kOn == null && kOff == null ) )
			{
				kResponse.m_nResult = ResultCode.NO_ITEM;
				return kResponse;
			}

			if( kOn != null )
			{
				THitem kRow = GameTable.Get<THitem>( kOn.ItemID );
				if( kRow == null || !_IsWorn( kRow ) || !_PermitsClass( kRow, kCharacter.ClassID ) )
				{
					kResponse.m_nResult = ResultCode.NOT_EQUIPPABLE;
					return kResponse;
				}
				// What the character wears in that place comes off, whether or not the request named it.
				if( kOff == null )
					kOff = kCharacter.Equipment.Find( w => _SamePlace( GameTable.Get<THitem>( w.ItemID ), kRow ) );
			}
			else if( kAccount.Inventory.Count >= _BagSize( kAccount ) )
			{
				kResponse.m_nResult = ResultCode.BAG_FULL;
				return kResponse;
			}

			if( kOn != null )
			{
				kAccount.Inventory.Remove( kOn );
				kCharacter.Equipment.Add( kOn );
				kResponse.m_kInventoryItemNet = kOn;
			}
			if( kOff != null )
			{
				kCharacter.Equipment.Remove( kOff );
				kAccount.Inventory.Add( kOff );
				kResponse.m_kEquipItemNet = kOff;
			}
			kResponse.m_kHeroFocusInfo = _FocusInfo( kAccount );
			return kResponse;
		}

		// Sells a bag item at the table's price times its count; a worn item is not sold.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.SELL_ITEM )]
		private object OnSellItem( GameRequest kRequest, DnReqItemSell kPacket )
		{
			DnResItemSell kResponse = new DnResItemSell();
			kResponse.m_nSerialID = kPacket.m_nSerialID;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			DnItemNet kItem;
			kResponse.m_nResult = _FindInBag( kAccount, kPacket.m_nSerialID, out kItem );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			THitem kRow = GameTable.Get<THitem>( kItem.ItemID );
			if( kRow == null || !kRow._SellYN )
			{
				kResponse.m_nResult = ResultCode.CANNOT_SELL;
				return kResponse;
			}

			kAccount.Inventory.Remove( kItem );
			kResponse.m_nSellGold = (long)kRow._SellPrice * kItem.Count;
			kAccount.Gold += kResponse.m_nSellGold;
			kResponse.m_nResultGold = kAccount.Gold;
			return kResponse;
		}

		// Throws a bag item away; a worn item is not.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.DELETE_ITEM )]
		private object OnDeleteItem( GameRequest kRequest, DnReqItemDeleteItem kPacket )
		{
			DnResItemDeleteItem kResponse = new DnResItemDeleteItem();
			kResponse.ItemUnique = kPacket.ItemUnique;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			DnItemNet kItem;
			kResponse.m_nResult = _FindInBag( kRequest.Session.Account, kPacket.ItemUnique, out kItem );
			if( kResponse.m_nResult == ResultCode.SUCCESS )
				kRequest.Session.Account.Inventory.Remove( kItem );
			return kResponse;
		}

		/// <summary>
		/// Opens one box of a stack: every row of a fixed group of the box comes, and one of the other
		/// rows drawn by its rate; gold goes to the wallet, items into the bag, which must have room
		/// for them.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.RANDOMBOX_ITEM )]
		private object OnRandomboxItem( GameRequest kRequest, DnReqItemRandomboxItem kPacket )
		{
			DnResItemRandomboxItem kResponse = new DnResItemRandomboxItem();
			kResponse.m_nRandomBoxSerialID = kPacket.m_nRandomBoxItemSerialID;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			DnItemNet kBox;
			kResponse.m_nResult = _FindInBag( kAccount, kPacket.m_nRandomBoxItemSerialID, out kBox );
			if( kResponse.m_nResult == ResultCode.SUCCESS )
				kResponse.m_nResult = _OpenBox( kAccount, kBox, kResponse );

			kResponse.m_nRandobBoxCount = kBox != null ? kBox.Count : (short)0;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultStar = kAccount.Star;
			TimeCount kKey = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY );
			kResponse.m_nResultKey = kKey != null ? kKey.m_nCurrentCount : (short)0;
			return kResponse;
		}

		private int _OpenBox( Account kAccount, DnItemNet kBox, DnResItemRandomboxItem kResponse )
		{
			THitem kBoxRow = GameTable.Get<THitem>( kBox.ItemID );
			if( kBoxRow == null || kBoxRow._ItemType != (int)DnItem.ItemType._RandomBox )
				return ResultCode.NOT_USABLE;

			List<THrandombox> listRow = GameTable.FindAll<THrandombox>( r => true ).FindAll( r => r._RandomBoxID == kBox.ItemID );
			List<THrandombox> listGot = listRow.FindAll( r => r._FixGroup != 0 );
			List<THrandombox> listDraw = listRow.FindAll( r => r._FixGroup == 0 && r._GetRate > 0 );
			int nTotal = 0;
			foreach( THrandombox kRow in listDraw )
				nTotal += kRow._GetRate;
			if( nTotal > 0 )
			{
				int nRoll = m_kState.NextRandom() % nTotal;
				foreach( THrandombox kRow in listDraw )
				{
					nRoll -= kRow._GetRate;
					if( nRoll < 0 )
					{
						listGot.Add( kRow );
						break;
					}
				}
			}

			int nNewItems = listGot.FindAll( r => r._RewardType == (int)DnAchievement.eREWARD_TYPE.ITEM ).Count;
			int nFree = _BagSize( kAccount ) - kAccount.Inventory.Count + ( kBox.Count <= 1 ? 1 : 0 );
			if( nNewItems > nFree )
				return ResultCode.BAG_FULL;

			List<DnItemNet> listItem = new List<DnItemNet>();
			foreach( THrandombox kRow in listGot )
			{
				int nCount = kRow._MaxCount > kRow._MinCount ? kRow._MinCount + m_kState.NextRandom() % ( kRow._MaxCount - kRow._MinCount + 1 ) : kRow._MinCount;
				if( kRow._RewardType == (int)DnAchievement.eREWARD_TYPE.GOLD )
				{
					kAccount.Gold += nCount;
					kResponse.m_nAddGold += nCount;
				}
				else if( kRow._RewardType == (int)DnAchievement.eREWARD_TYPE.ITEM )
					listItem.Add( m_kState.AddItem( kAccount, kRow._ItemID, (short)Math.Max( 1, nCount ) ) );
			}

			if( --kBox.Count <= 0 )
				kAccount.Inventory.Remove( kBox );
			kResponse.m_kItemNet = listItem.ToArray();
			return ResultCode.SUCCESS;
		}

		/// <summary>
		/// The bag grows from the size named (the account's base size) to the next row of the bag
		/// size table, for that row's gold and cash.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.INVENTORY_UPGRADE )]
		private object OnInventoryUpgrade( GameRequest kRequest, DnReqSystemInventoryUpgrade kPacket )
		{
			DnResSystemInventoryUpgrade kResponse = new DnResSystemInventoryUpgrade();
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nUpgradeInventoryCount = kAccount.MaxBaseInventory;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;

			List<THinventorylimit> listRow = GameTable.FindAll<THinventorylimit>( r => true );
			int nIndex = listRow.FindIndex( r => r.TableID == kAccount.MaxBaseInventory );
			if( kPacket.m_nCurrentInventoryCount != kAccount.MaxBaseInventory || nIndex < 0 || nIndex + 1 >= listRow.Count )
			{
				kResponse.m_nResult = ResultCode.NO_BIGGER_BAG;
				return kResponse;
			}

			THinventorylimit kCost = listRow[nIndex];
			if( kAccount.Gold < kCost._UpgradeCostGold || kAccount.ChargeCash + kAccount.GameCash < kCost._UpgradeCostCash )
			{
				kResponse.m_nResult = ResultCode.NOT_ENOUGH_GOLD;
				return kResponse;
			}

			kAccount.Gold -= kCost._UpgradeCostGold;
			int nFromGame = Math.Min( kAccount.GameCash, kCost._UpgradeCostCash );
			kAccount.GameCash -= nFromGame;
			kAccount.ChargeCash -= kCost._UpgradeCostCash - nFromGame;
			kAccount.MaxBaseInventory = (short)listRow[nIndex + 1].TableID;

			kResponse.m_nUpgradeInventoryCount = kAccount.MaxBaseInventory;
			kResponse.m_nCostGold = kCost._UpgradeCostGold;
			kResponse.m_nCostCash = kCost._UpgradeCostCash;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			return kResponse;
		}

		/// <summary>
		/// A dye of the bag colours the character: the part the dye's row names (_EquipPosition: 0
		/// hair, 1 eyes, 2 body) takes the colour of its _ColorId (the colour table's RGBA); one dye
		/// of the stack is used.
		/// </summary>
		[DnRPC_Char( DnProtocol.eSubCommand_Char.CHANGE_COLOR )]
		private object OnChangeColor( GameRequest kRequest, DnReqCharChangeColor kPacket )
		{
			DnResCharChangeColor kResponse = new DnResCharChangeColor();
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			kResponse.m_nUseItemSerialID = kPacket.m_nItemSerialID;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nOrderAccountUnique = kAccount.AccountUnique;
			Character kCharacter = kAccount.FindCharacter( kPacket.m_nCharacterUnique );
			if( kCharacter == null )
			{
				kResponse.m_nResult = ResultCode.NO_CHARACTER;
				return kResponse;
			}

			DnItemNet kDye;
			kResponse.m_nResult = _FindInBag( kAccount, kPacket.m_nItemSerialID, out kDye );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			THitem kRow = GameTable.Get<THitem>( kDye.ItemID );
			THcolor kColor = kRow != null ? GameTable.Get<THcolor>( kRow._ColorId ) : null;
			string[] arrRGBA = kColor != null ? kColor._RGBA.Split( ';' ) : new string[0];
			byte[] arrByte = new byte[4];
			if( kRow == null || kRow._ItemType != (int)DnItem.ItemType._CharacterColor || arrRGBA.Length != 4
				|| !Array.TrueForAll( new[] { 0, 1, 2, 3 }, i => byte.TryParse( arrRGBA[i], out arrByte[i] ) ) )
			{
				kResponse.m_nResult = ResultCode.NOT_USABLE;
				return kResponse;
			}

			uint nColor = (uint)( arrByte[0] << 24 | arrByte[1] << 16 | arrByte[2] << 8 | arrByte[3] );
			if( kRow._EquipPosition == 1 )
				kCharacter.EyeColor = nColor;
			else if( kRow._EquipPosition == 2 )
				kCharacter.BodyColor = nColor;
			else
				kCharacter.HairColor = nColor;

			if( --kDye.Count <= 0 )
				kAccount.Inventory.Remove( kDye );
			kResponse.m_nUseItemRemainCount = (byte)Math.Max( 0, (int)kDye.Count );
			kResponse.m_nColorPart = (byte)kRow._EquipPosition;
			kResponse.m_nChangeColor = nColor;
			return kResponse;
		}

		//================================================================================//
		//	Item ranking																  //
		//================================================================================//

		/// <summary>
		/// Every item of the asked item's kind (its item id) that a player holds, worn or in the bag,
		/// best first (the highest enchant, then the oldest), one page (m_nRequestPage from 0) of it;
		/// the asked item must be the account's.
		/// </summary>
		[DnRPC_Search( DnProtocol.eSubCommand_Search.SEARCH_ITEM_LIST )]
		private object OnSearchItemList( GameRequest kRequest, DnReqSearchSearchItemList kPacket )
		{
			DnResSearchSearchItemList kResponse = new DnResSearchSearchItemList();
			kResponse.m_nItemSerialID = kPacket.m_nItemSerialID;
			kResponse.m_nRequestPage = kPacket.m_nRequestPage;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			DnItemNet kAsked = _Find( kAccount.Inventory, kPacket.m_nItemSerialID );
			foreach( Character kCharacter in kAccount.Characters )
				kAsked = kAsked ?? _Find( kCharacter.Equipment, kPacket.m_nItemSerialID );
			if( kAsked == null )
			{
				kResponse.m_nResult = ResultCode.NO_ITEM;
				return kResponse;
			}

			List<DnItemRankingNet> listAll = new List<DnItemRankingNet>();
			foreach( Account kOwner in m_kState.Accounts )
			{
				foreach( DnItemNet kItem in kOwner.Inventory.FindAll( i => i.ItemID == kAsked.ItemID ) )
					listAll.Add( _RankingRow( kOwner, 0, kItem ) );
				foreach( Character kCharacter in kOwner.Characters )
				{
					foreach( DnItemNet kItem in kCharacter.Equipment.FindAll( i => i.ItemID == kAsked.ItemID ) )
						listAll.Add( _RankingRow( kOwner, kCharacter.CharacterUnique, kItem ) );
				}
			}
			listAll.Sort( ( a, b ) => a.m_kItem.Enchant != b.m_kItem.Enchant ? b.m_kItem.Enchant.CompareTo( a.m_kItem.Enchant ) : a.m_kItem.SerialID.CompareTo( b.m_kItem.SerialID ) );
			for( int i = 0; i < listAll.Count; ++i )
			{
				listAll[i].m_nRank = i + 1;
				if( listAll[i].m_kItem.SerialID == kAsked.SerialID )
					kResponse.m_nMyRank = i + 1;
			}

			int nStart = Math.Max( 0, (int)kPacket.m_nRequestPage ) * RANKING_PAGE_SIZE;
			kResponse.m_nMaxPage = (short)Math.Max( 1, ( listAll.Count + RANKING_PAGE_SIZE - 1 ) / RANKING_PAGE_SIZE );
			kResponse.m_kRankings = listAll.GetRange( Math.Min( nStart, listAll.Count ), Math.Max( 0, Math.Min( RANKING_PAGE_SIZE, listAll.Count - nStart ) ) ).ToArray();
			return kResponse;
		}

		//================================================================================//
		//	Avatars																		  //
		//================================================================================//

		[DnRPC_Char( DnProtocol.eSubCommand_Char.UNSEAL_AVATAR_LIST )]
		private object OnUnSealAvatarList( GameRequest kRequest, DnReqUnSealAvatarList kPacket )
		{
			DnResUnSealAvatarList kResponse = new DnResUnSealAvatarList();
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult == ResultCode.SUCCESS )
				kResponse.UnSealAvatar = new List<int>( kRequest.Session.Account.Avatars.Keys ).ToArray();
			return kResponse;
		}

		// Unseals an avatar of the avatar table for the materials its row names; it starts at level 1
		// and is marked new for the hero book.
		[DnRPC_Char( DnProtocol.eSubCommand_Char.UNSEAL_AVATAR )]
		private object OnUnSealAvatar( GameRequest kRequest, DnReqUnSealAvatar kPacket )
		{
			DnResUnSealAvatar kResponse = new DnResUnSealAvatar();
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			kResponse.m_HeroCollectionFocus = kAccount.HeroCollectionFocus.ToArray();
			THavatar kRow = GameTable.Get<THavatar>( kPacket.m_nAvatarID );
			if( kRow == null )
			{
				kResponse.m_nResult = ResultCode.NO_AVATAR;
				return kResponse;
			}
			if( kAccount.Avatars.ContainsKey( kRow.TableID ) )
			{
				kResponse.m_nResult = ResultCode.AVATAR_UNSEALED;
				return kResponse;
			}

			kResponse.m_nResult = _TakeItems( kAccount, new int[] { kRow._Material1ID, kRow._Material2ID, kRow._Material3ID },
				new int[] { kRow._Material1Amount, kRow._Material2Amount, kRow._Material3Amount } );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			kAccount.Avatars[kRow.TableID] = 1;
			kAccount.HeroCollectionFocus.Add( kRow.TableID );
			kResponse.m_HeroCollectionFocus = kAccount.HeroCollectionFocus.ToArray();
			return kResponse;
		}

		// Puts an unsealed avatar on one of the account's characters.
		[DnRPC_Char( DnProtocol.eSubCommand_Char.EQUIP_AVATAR )]
		private object OnEquipAvatar( GameRequest kRequest, DnReqEquipAvatar kPacket )
		{
			DnResEquipAvatar kResponse = new DnResEquipAvatar();
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			kResponse.m_nAvatarID = kPacket.m_nAvatarID;
			Character kCharacter;
			kResponse.m_nResult = _CheckCharacter( kRequest, kPacket.m_nCharacterUnique, out kCharacter );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			if( !kRequest.Session.Account.Avatars.ContainsKey( kPacket.m_nAvatarID ) )
			{
				kResponse.m_nResult = ResultCode.NO_AVATAR;
				return kResponse;
			}
			kCharacter.AvatarID = kPacket.m_nAvatarID;
			kRequest.Session.Account.HeroCollectionFocus.Remove( kPacket.m_nAvatarID );
			return kResponse;
		}

		// Takes the avatar the character wears off.
		[DnRPC_Char( DnProtocol.eSubCommand_Char.DISARMAMENT_AVATAR )]
		private object OnDisarmamentAvatar( GameRequest kRequest, DnReqDisarmamentAvatar kPacket )
		{
			DnResDisarmamentAvatar kResponse = new DnResDisarmamentAvatar();
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			kResponse.m_nAvatarID = kPacket.m_nAvatarID;
			Character kCharacter;
			kResponse.m_nResult = _CheckCharacter( kRequest, kPacket.m_nCharacterUnique, out kCharacter );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			if( kCharacter.AvatarID == 0 || kCharacter.AvatarID != kPacket.m_nAvatarID )
			{
				kResponse.m_nResult = ResultCode.NO_AVATAR;
				return kResponse;
			}
			kCharacter.AvatarID = 0;
			return kResponse;
		}

		// Raises an unsealed avatar one level (up to 5) for the item its row names for that level.
		[DnRPC_Char( DnProtocol.eSubCommand_Char.UPGRADE_AVATAR )]
		private object OnUpgradeAvatar( GameRequest kRequest, DnReqUpgradeAvatar kPacket )
		{
			DnResUpgradeAvatar kResponse = new DnResUpgradeAvatar();
			kResponse.m_nAvatarID = kPacket.m_nAvatarID;
			kResponse.m_nResult = _Check( kRequest );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			THavatar kRow = GameTable.Get<THavatar>( kPacket.m_nAvatarID );
			int nLevel;
			if( kRow == null || !kAccount.Avatars.TryGetValue( kPacket.m_nAvatarID, out nLevel ) )
			{
				kResponse.m_nResult = ResultCode.NO_AVATAR;
				return kResponse;
			}
			kResponse.m_nAvatarLevel = nLevel;
			if( nLevel >= 5 )
			{
				kResponse.m_nResult = ResultCode.AVATAR_UNSEALED;
				return kResponse;
			}

			int[] nNeedID = { kRow._Lv2NeedItemID, kRow._Lv3NeedItemID, kRow._Lv4NeedItemID, kRow._Lv5NeedItemID };
			int[] nNeedAmount = { kRow._Lv2NeedItemAmount, kRow._Lv3NeedItemAmount, kRow._Lv4NeedItemAmount, kRow._Lv5NeedItemAmount };
			kResponse.m_nResult = _TakeItems( kAccount, new int[] { nNeedID[nLevel - 1] }, new int[] { nNeedAmount[nLevel - 1] } );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			kAccount.Avatars[kPacket.m_nAvatarID] = ++nLevel;
			kResponse.m_nAvatarLevel = nLevel;
			return kResponse;
		}

		// Whether the character shows its avatar.
		[DnRPC_Char( DnProtocol.eSubCommand_Char.CHANGE_SHOW_AVATAR )]
		private object OnChangeShowAvatar( GameRequest kRequest, DnReqCharChangeShowAvatar kPacket )
		{
			DnResCharChangeShowAvatar kResponse = new DnResCharChangeShowAvatar();
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			Character kCharacter;
			kResponse.m_nResult = _CheckCharacter( kRequest, kPacket.m_nCharacterUnique, out kCharacter );
			if( kResponse.m_nResult == ResultCode.SUCCESS )
				kCharacter.ShowAvatar = kPacket.m_bShowAvatar;
			kResponse.m_bShowAvatar = kCharacter != null ? kCharacter.ShowAvatar : kPacket.m_bShowAvatar;
			return kResponse;
		}

		//================================================================================//
		//	Helpers																		  //
		//================================================================================//

		private static int _Check( GameRequest kRequest )
		{
			return kRequest.Session == null ? ResultCode.NO_SESSION : ResultCode.SUCCESS;
		}

		private static int _CheckCharacter( GameRequest kRequest, long nCharacterUnique, out Character kCharacter )
		{
			kCharacter = kRequest.Session != null ? kRequest.Session.Account.FindCharacter( nCharacterUnique ) : null;
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;
			return kCharacter == null ? ResultCode.NO_CHARACTER : ResultCode.SUCCESS;
		}

		private static DnItemNet _Find( List<DnItemNet> list, long nSerialID )
		{
			return nSerialID == 0 ? null : list.Find( i => i.SerialID == nSerialID );
		}

		// The item of the bag; an item one of the account's characters wears is not in it.
		private static int _FindInBag( Account kAccount, long nSerialID, out DnItemNet kItem )
		{
			kItem = _Find( kAccount.Inventory, nSerialID );
			if( kItem != null )
				return ResultCode.SUCCESS;
			foreach( Character kCharacter in kAccount.Characters )
			{
				if( _Find( kCharacter.Equipment, nSerialID ) != null )
					return ResultCode.ITEM_EQUIPPED;
			}
			return ResultCode.NO_ITEM;
		}

		private static int _BagSize( Account kAccount )
		{
			return kAccount.MaxBaseInventory + kAccount.MaxClearRankInventory;
		}

		// Weapons, parts, accessories and costumes are worn.
		private static bool _IsWorn( THitem kRow )
		{
			return DnItem.IsEquipItem( (DnItem.ItemType)(byte)kRow._ItemType );
		}

		// The row's _Class lists the classes that may wear it ("1;3"); none listed is every class.
		private static bool _PermitsClass( THitem kRow, byte nClassID )
		{
			if( string.IsNullOrEmpty( kRow._Class ) )
				return true;
			return Array.IndexOf( kRow._Class.Split( ';' ), nClassID.ToString() ) >= 0;
		}

		// Two worn items take the same place: a weapon any weapon's, the rest that of their sub type.
		private static bool _SamePlace( THitem a, THitem b )
		{
			return a != null && a._ItemType == b._ItemType && ( a._ItemType == (int)DnItem.ItemType._Weapon || a._ItemSubType == b._ItemSubType );
		}

		// Takes nAmounts[i] of item nItemIDs[i] (0 for none) from the bag's stacks, all or nothing.
		private static int _TakeItems( Account kAccount, int[] nItemIDs, int[] nAmounts )
		{
			for( int i = 0; i < nItemIDs.Length; ++i )
			{
				int nHeld = 0;
				foreach( DnItemNet kItem in kAccount.Inventory.FindAll( s => s.ItemID == nItemIDs[i] ) )
					nHeld += kItem.Count;
				if( nItemIDs[i] != 0 && nHeld < nAmounts[i] )
					return ResultCode.NOT_ENOUGH_ITEM;
			}
			for( int i = 0; i < nItemIDs.Length; ++i )
			{
				int nLeft = nItemIDs[i] != 0 ? nAmounts[i] : 0;
				foreach( DnItemNet kItem in kAccount.Inventory.FindAll( s => s.ItemID == nItemIDs[i] ) )
				{
					int nTake = Math.Min( nLeft, kItem.Count );
					kItem.Count -= (short)nTake;
					nLeft -= nTake;
					if( kItem.Count <= 0 )
						kAccount.Inventory.Remove( kItem );
				}
			}
			return ResultCode.SUCCESS;
		}

		private static DnItemRankingNet _RankingRow( Account kOwner, long nCharacterUnique, DnItemNet kItem )
		{
			DnItemRankingNet kRow = new DnItemRankingNet();
			kRow.m_nAccountUnique = kOwner.AccountUnique;
			NetworkUtility.StringToChar( kOwner.NickName, kRow.m_szNickName );
			kRow.m_nCharacterUnique = nCharacterUnique;
			kRow.m_kItem = kItem;
			return kRow;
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
