// Stand-in for the game server's shop commands: the item store and its random offer
// (Item/ITEM_STORE_BUY, RANDOM_ITEM_STORE_RENEW), wealth bought with dragon stones (System/
// WEALTH_EXCHANGE for a row of the cash store, WEALTH_EXCHANGE_2 for the gold, key and ticket
// buying screen), real-money purchases that a store receipt proves (System/CASH_BUY in its Google
// Play form), the gacha (Item/GACHA, GACHA_RENEW) and the VIP grades (System/VIP_GRADE_UP,
// AUTO_COMBAT, Item/VIP_REWARD_ITEM). Prices, goods and draws come from the game's tables
// (GameTable) by the same rules as the client's (RandomItemStore.Draw, GachaTask); what is paid
// and got stays in the account. Each needs a session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class ShopCommands
	{
		// The stand-in's own results of the shop.
		public const int NOT_ON_SALE		= -700;		// no such row, or not sold this way
		public const int NOT_ENOUGH			= -701;		// the wallet does not hold the price
		public const int INVENTORY_FULL		= -702;
		public const int SOLD_OUT			= -703;		// the offer's slot was bought already
		public const int BUY_LIMIT			= -704;		// no buys of the wealth left today
		public const int NOT_YET			= -705;		// the offer or the board is not due to be renewed
		public const int BAD_RECEIPT		= -710;		// the receipt is not a paid purchase of the row
		public const int RECEIPT_USED		= -711;		// the receipt's order was credited already
		public const int GRADE_NOT_REACHED	= -720;		// the VIP points or grade do not reach the grade
		public const int REWARD_TAKEN		= -721;		// the grade's reward was taken already

		// Google Play's purchase state of a paid purchase.
		private const byte PURCHASED = 0;

		private ServerState m_kState;

		public ShopCommands( ServerState kState )
		{
			m_kState = kState;
		}

		//================================================================================//
		//	Wallet																		  //
		//================================================================================//

		private static TimeCount _GetTimeCount( Account kAccount, eTIME_COUNT eType )
		{
			TimeCount kCount = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eType );
			if( kCount == null )
			{
				kCount = new TimeCount();
				kCount.m_nType = (byte)eType;
				kAccount.TimeCounts.Add( kCount );
			}
			return kCount;
		}

		// What the account holds of the wealth (cash: bought and earned together).
		internal static long _Have( Account kAccount, WealthType eType )
		{
			switch( eType )
			{
			case WealthType.Gold:	return kAccount.Gold;
			case WealthType.Cash:	return (long)kAccount.ChargeCash + kAccount.GameCash;
			case WealthType.Star:	return kAccount.Star;
			case WealthType.Key:	return _GetTimeCount( kAccount, eTIME_COUNT.KEY ).m_nCurrentCount;
			case WealthType.Ticket:	return _GetTimeCount( kAccount, eTIME_COUNT.PVP ).m_nCurrentCount;
			}
			return 0;
		}

		// Adds (or, negative, takes) an amount of the wealth; cash is spent earned cash first.
		internal static void _Add( Account kAccount, WealthType eType, long nAmount )
		{
			switch( eType )
			{
			case WealthType.Gold:
				kAccount.Gold += nAmount;
				break;
			case WealthType.Cash:
				if( nAmount >= 0 )
				{
					kAccount.GameCash += (int)nAmount;
				}
				else
				{
					int nUseGame = (int)Math.Min( -nAmount, kAccount.GameCash );
					kAccount.GameCash -= nUseGame;
					kAccount.ChargeCash -= (int)( -nAmount - nUseGame );
				}
				break;
			case WealthType.Star:
				kAccount.Star = (short)( kAccount.Star + nAmount );
				break;
			case WealthType.Key:
				_GetTimeCount( kAccount, eTIME_COUNT.KEY ).m_nCurrentCount += (short)nAmount;
				break;
			case WealthType.Ticket:
				_GetTimeCount( kAccount, eTIME_COUNT.PVP ).m_nCurrentCount += (short)nAmount;
				break;
			}
		}

		internal static bool _IsInventoryFull( Account kAccount )
		{
			return kAccount.Inventory.Count >= kAccount.MaxBaseInventory + kAccount.MaxClearRankInventory;
		}

		// A roll from 0 to nTotal - 1 picks the entry whose share of the running total it falls in.
		private int _PickByRate( List<int> listRate )
		{
			int nTotal = 0;
			foreach( int nRate in listRate )
				nTotal += Math.Max( 0, nRate );
			if( nTotal <= 0 )
				return 0;

			int nRoll = m_kState.NextRandom() % nTotal;
			for( int i = 0; i < listRate.Count; ++i )
			{
				nRoll -= Math.Max( 0, listRate[i] );
				if( nRoll < 0 )
					return i;
			}
			return listRate.Count - 1;
		}

		//================================================================================//
		//	Item store																	  //
		//================================================================================//

		/// <summary>
		/// Buys a row of the item store: from the account's random offer (its slot then sold out) or
		/// a row of the fixed store, for its price in gold, cash or stars; the row's item comes into
		/// the inventory.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.ITEM_STORE_BUY )]
		private object OnItemStoreBuy( GameRequest kRequest, DnReqItemItemStoreBuy kPacket )
		{
			DnResItemItemStoreBuy kResponse = new DnResItemItemStoreBuy();
			kResponse.m_nStoreType = kPacket.m_nStoreType;
			kResponse.m_nItemStoreTableID = kPacket.m_nItemStoreTableID;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			EtTable kTable = GameTable.Table( "itemstore" );
			THitemstore kRow = kTable != null ? kTable.GetItem<THitemstore>( kPacket.m_nItemStoreTableID, false ) : null;
			int nItemID = kRow == null ? 0 : ( kRow._ItemID > 0 ? kRow._ItemID : kRow._RandomBoxID );
			if( kRow == null || GameTable.Get<THitem>( nItemID ) == null )
			{
				kResponse.m_nResult = NOT_ON_SALE;
				return kResponse;
			}

			int nSlot = -1;
			if( (eSTORE_TYPE)kPacket.m_nStoreType == eSTORE_TYPE.RANDOM )
			{
				nSlot = RandomItemStore.Draw( kAccount.ItemStoreRandomSeed, kAccount.ItemStoreBuys.Length, kTable ).IndexOf( kRow );
				if( nSlot < 0 )
				{
					kResponse.m_nResult = NOT_ON_SALE;
					return kResponse;
				}
				if( kAccount.ItemStoreBuys[nSlot] )
				{
					kResponse.m_nResult = SOLD_OUT;
					return kResponse;
				}
			}
			else if( kRow._Rate > 0 || EventShopCommands.Goods().Exists( r => r.TableID == kRow.TableID ) )
			{
				// A row with a rate is sold only when the random offer holds it; the event shop's
				// goods, by the event shop.
				kResponse.m_nResult = NOT_ON_SALE;
				return kResponse;
			}

			WealthType ePrice = (WealthType)kRow._PriceType;
			if( ePrice != WealthType.Gold && ePrice != WealthType.Cash && ePrice != WealthType.Star )
			{
				kResponse.m_nResult = NOT_ON_SALE;
				return kResponse;
			}
			if( _Have( kAccount, ePrice ) < kRow._PriceAmount )
			{
				kResponse.m_nResult = NOT_ENOUGH;
				return kResponse;
			}
			if( _IsInventoryFull( kAccount ) )
			{
				kResponse.m_nResult = INVENTORY_FULL;
				return kResponse;
			}

			_Add( kAccount, ePrice, -kRow._PriceAmount );
			short nCount = (short)Math.Max( 1, kRow._Amount );
			DnItemNet kItem = m_kState.AddItem( kAccount, nItemID, nCount );
			if( nSlot >= 0 )
				kAccount.ItemStoreBuys[nSlot] = true;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nUseType = (byte)ePrice;
			kResponse.m_nUseParam = kRow._PriceAmount;
			kResponse.m_nUseResult = _Have( kAccount, ePrice );
			kResponse.m_nResultCharageCash = kAccount.ChargeCash;
			kResponse.m_nAddType = (byte)WealthType.ITEM;
			kResponse.m_nAddParam = nItemID;
			kResponse.m_nAddResult = nCount;
			kResponse.m_kAddItems = new DnItemNet[] { kItem };
			return kResponse;
		}

		/// <summary>
		/// A new random offer, nothing of it bought: when its time has come (NORMAL), when every slot
		/// was bought (BUY_ALL), or at once for the reset's price in cash (CASH).
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.RANDOM_ITEM_STORE_RENEW )]
		private object OnRandomItemStoreRenew( GameRequest kRequest, DnReqItemRandomItemStoreRenew kPacket )
		{
			DnResItemRandomItemStoreRenew kResponse = new DnResItemRandomItemStoreRenew();
			kResponse.m_nRenewMode = kPacket.m_nRenewMode;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			int nNow = ServerState.Now;
			int nChargeCash = kAccount.ChargeCash;
			int nGameCash = kAccount.GameCash;
			switch( (eRANDOM_ITEM_STORE_RENEW_MODE)kPacket.m_nRenewMode )
			{
			case eRANDOM_ITEM_STORE_RENEW_MODE.NORMAL:
				if( nNow < kAccount.ItemStoreUpdateTime )
				{
					kResponse.m_nResult = NOT_YET;
					return kResponse;
				}
				break;
			case eRANDOM_ITEM_STORE_RENEW_MODE.BUY_ALL:
				int nOffer = RandomItemStore.Draw( kAccount.ItemStoreRandomSeed, kAccount.ItemStoreBuys.Length, GameTable.Table( "itemstore" ) ).Count;
				if( nOffer == 0 || Array.IndexOf( kAccount.ItemStoreBuys, false, 0, nOffer ) >= 0 )
				{
					kResponse.m_nResult = NOT_YET;
					return kResponse;
				}
				break;
			case eRANDOM_ITEM_STORE_RENEW_MODE.CASH:
				if( _Have( kAccount, WealthType.Cash ) < GameModifire.RANDOM_ITEMSTORE_RESET_COST )
				{
					kResponse.m_nResult = NOT_ENOUGH;
					return kResponse;
				}
				_Add( kAccount, WealthType.Cash, -GameModifire.RANDOM_ITEMSTORE_RESET_COST );
				break;
			default:
				kResponse.m_nResult = ResultCode.BAD_REQUEST;
				return kResponse;
			}

			kAccount.ItemStoreUpdateTime = 0;
			m_kState.RenewItemStore( kAccount, nNow );

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nRandomItemSeed = kAccount.ItemStoreRandomSeed;
			kResponse.m_nRandomItemUpdateSeconds = kAccount.ItemStoreUpdateTime;
			kResponse.m_nUseChargeCash = nChargeCash - kAccount.ChargeCash;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nUseGameCash = nGameCash - kAccount.GameCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			return kResponse;
		}

		//================================================================================//
		//	Wealth bought with cash, and cash bought with money							  //
		//================================================================================//

		/// <summary>
		/// A row of the cash store paid in dragon stones: its price in cash buys its gold, keys or
		/// tickets (the row's trade value and bonus).
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.WEALTH_EXCHANGE )]
		private object OnWealthExchange( GameRequest kRequest, DnReqSystemWealthExchange kPacket )
		{
			DnResSystemWealthExchange kResponse = new DnResSystemWealthExchange();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THcashbuy kRow = GameTable.Get<THcashbuy>( kPacket.m_nTableID );
			WealthType eTrade = WealthType.NONE;
			if( kRow != null && (PurchaseType)kRow._PurchaseType == PurchaseType.DragonStone )
			{
				switch( (PurchaseType)kRow._TradeType )
				{
				case PurchaseType.Gold:		eTrade = WealthType.Gold; break;
				case PurchaseType.Key:		eTrade = WealthType.Key; break;
				case PurchaseType.Ticket:	eTrade = WealthType.Ticket; break;
				}
			}
			if( eTrade == WealthType.NONE )
			{
				kResponse.m_nResult = NOT_ON_SALE;
				return kResponse;
			}
			if( _Have( kAccount, WealthType.Cash ) < (long)kRow._PurchasePrice )
			{
				kResponse.m_nResult = NOT_ENOUGH;
				return kResponse;
			}

			_Add( kAccount, WealthType.Cash, -(long)kRow._PurchasePrice );
			_Add( kAccount, eTrade, (long)( kRow._TradeValue + kRow._BonusValue ) );

			m_kState.RenewWealthInfos( kAccount, ServerState.Now );
			DnWealthInfoNet kGoldInfo = kAccount.WealthInfos.Find( w => w.m_nWealthType == (byte)WealthType.Gold );

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nTradeType = (byte)kRow._TradeType;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nGoldResult = kAccount.Gold;
			kResponse.m_nKeyResult = (short)_Have( kAccount, WealthType.Key );
			kResponse.m_nTicketResult = (short)_Have( kAccount, WealthType.Ticket );
			kResponse.m_nGoldBuyLimitCnt = kGoldInfo != null ? kGoldInfo.m_nBuyLimitCnt : (byte)0;
			return kResponse;
		}

		/// <summary>
		/// Buys gold, keys or tickets with cash (the buying screen): the money buy table's row of the
		/// wealth at today's next buy sets the price and amount, a lucky roll may multiply the amount,
		/// and each buy uses up one of the day's buys.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.WEALTH_EXCHANGE_2 )]
		private object OnWealthExchange2( GameRequest kRequest, DnReqSystemWealthExchange_2 kPacket )
		{
			DnResSystemWealthExchange_2 kResponse = new DnResSystemWealthExchange_2();
			kResponse.m_nWealthType = kPacket.m_nBuyType;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			m_kState.RenewWealthInfos( kAccount, ServerState.Now );
			DnWealthInfoNet kInfo = kAccount.WealthInfos.Find( w => w.m_nWealthType == kPacket.m_nBuyType );

			THmoneybuy kPrice = null;
			EtTable kTable = GameTable.Table( "moneybuy" );
			if( kInfo != null && kTable != null )
			{
				foreach( THmoneybuy kRow in kTable.Value2ItemList<int>( "_BuyType", kPacket.m_nBuyType ) )
				{
					if( kRow._RepeatCount == kInfo.m_nRepeatCnt + 1 )
					{
						kPrice = kRow;
						break;
					}
					if( kPrice == null || kRow._RepeatCount > kPrice._RepeatCount )
						kPrice = kRow;
				}
			}
			if( kPrice == null )
			{
				kResponse.m_nResult = NOT_ON_SALE;
				return kResponse;
			}
			if( kInfo.m_nBuyLimitCnt == 0 )
			{
				kResponse.m_nResult = BUY_LIMIT;
				return kResponse;
			}
			if( _Have( kAccount, WealthType.Cash ) < kPrice._PriceStone )
			{
				kResponse.m_nResult = NOT_ENOUGH;
				return kResponse;
			}

			// _LuckyRate in ten-thousandths.
			int nMagnification = ( m_kState.NextRandom() % 10000 < kPrice._LuckyRate ) ? Math.Max( 1, kPrice._Magnifications ) : 1;
			int nAmount = kPrice._BuyAmount * nMagnification;
			WealthType eType = (WealthType)kPacket.m_nBuyType;

			_Add( kAccount, WealthType.Cash, -kPrice._PriceStone );
			_Add( kAccount, eType, nAmount );
			kInfo.m_nRepeatCnt++;
			kInfo.m_nBuyLimitCnt--;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultTimeCount = ( eType == WealthType.Key || eType == WealthType.Ticket ) ? (short)_Have( kAccount, eType ) : (short)0;
			kResponse.m_nResultAmount = nAmount;
			kResponse.m_nResultMagnification = nMagnification;
			kResponse.m_kWealthInfos = kAccount.WealthInfos.ToArray();
			return kResponse;
		}

		/// <summary>
		/// A real-money purchase of a cash store row, with the store's receipt (the Google Play form):
		/// a paid purchase of the row's product whose order was not credited before gives its dragon
		/// stones (bought cash) and VIP points. Without such a receipt nothing is credited.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.CASH_BUY )]
		private object OnCashBuy( GameRequest kRequest, DnReqSystemCashBuy kPacket, DnReqSystemCashBuy_GooglePlay kReceipt )
		{
			DnResSystemCashBuy kResponse = new DnResSystemCashBuy();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THcashbuy kRow = GameTable.Get<THcashbuy>( kPacket.m_nTableID );
			if( kRow == null || (PurchaseType)kRow._PurchaseType != PurchaseType.RealMoney )
			{
				kResponse.m_nResult = NOT_ON_SALE;
				return kResponse;
			}

			string strOrderID = NetworkUtility.CharToString( kReceipt.m_szOrderId );
			if( (DnReqSystemCashBuy.PURCHASE_TYPE)kPacket.m_nPurchaseType != DnReqSystemCashBuy.PURCHASE_TYPE.GOOGLE_PLAY
				|| kReceipt.m_nPurchaseState != PURCHASED
				|| NetworkUtility.CharToString( kReceipt.m_szProductId ) != kRow._BillingProductID
				|| strOrderID.Length == 0
				|| NetworkUtility.CharToString( kReceipt.m_szPurchaseToken ).Length == 0
				|| NetworkUtility.CharToString( kReceipt.m_szSignature ).Length == 0 )
			{
				kResponse.m_nResult = BAD_RECEIPT;
				return kResponse;
			}
			if( kAccount.CashBuyOrders.Contains( strOrderID ) )
			{
				kResponse.m_nResult = RECEIPT_USED;
				return kResponse;
			}

			kAccount.CashBuyOrders.Add( strOrderID );
			kAccount.ChargeCash += (int)( kRow._TradeValue + kRow._BonusValue );
			kAccount.VIPPoint += kRow._VipPoint;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nVipPoint = kAccount.VIPPoint;
			return kResponse;
		}

		//================================================================================//
		//	Gacha																		  //
		//================================================================================//

		/// <summary>
		/// A draw on the account's board, for its price in cash (less the retry's discount for a
		/// draw of a row, m_nCount above 0) or stars: the gacha result table's rates pick the group
		/// and the slot, and the board's item there comes into the inventory (or its wealth into
		/// the wallet).
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.GACHA )]
		private object OnGacha( GameRequest kRequest, DnReqItemGacha kPacket )
		{
			DnResItemGacha kResponse = new DnResItemGacha();
			kResponse.m_bUseCash = kPacket.m_bUseCash;
			kResponse.m_nCount = kPacket.m_nCount;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			EtTable kTable = GameTable.Table( "gacharesult" );
			int nCash, nStar, nResetGold;
			GachaTask.GetCost( kTable, out nCash, out nStar, out nResetGold );
			if( kPacket.m_nCount > 0 )
				nCash = Math.Max( 0, nCash - (int)( nCash / 10000f * GameModifire.GACHA_CASH_DC_RATE ) );

			WealthType ePrice = kPacket.m_bUseCash ? WealthType.Cash : WealthType.Star;
			int nPrice = kPacket.m_bUseCash ? nCash : nStar;
			if( kTable == null || nPrice <= 0 )
			{
				kResponse.m_nResult = NOT_ON_SALE;
				return kResponse;
			}
			if( _Have( kAccount, ePrice ) < nPrice )
			{
				kResponse.m_nResult = NOT_ENOUGH;
				return kResponse;
			}
			if( _IsInventoryFull( kAccount ) )
			{
				kResponse.m_nResult = INVENTORY_FULL;
				return kResponse;
			}

			List<int> listGroup = new List<int>();
			List<int> listGroupRate = new List<int>();
			List<int> listSlot = new List<int>();
			List<int> listSlotRate = new List<int>();
			foreach( THgacharesult kRow in kTable.GetItemList() )
			{
				if( kRow._GradeBoardID > 0 )
				{
					listGroup.Add( kRow._GradeBoardID - 1 );
					listGroupRate.Add( kRow._GradeBoardRate );
				}
				if( kRow._ItemSlotID > 0 )
				{
					listSlot.Add( kRow._ItemSlotID - 1 );
					listSlotRate.Add( kRow._ItemSlotRate );
				}
			}
			if( listGroup.Count == 0 || listSlot.Count == 0 )
			{
				kResponse.m_nResult = NOT_ON_SALE;
				return kResponse;
			}
			int nGroup = listGroup[_PickByRate( listGroupRate )];
			int nSlot = listSlot[_PickByRate( listSlotRate )];

			_Add( kAccount, ePrice, -nPrice );

			DnItemNet kWon = GachaTask.MakeExpectancyItem( kAccount.GachaRandomSeed, nGroup, nSlot, GameTable.Table );
			if( kWon.ItemID == 0 )
			{
				// A wealth: its kind in the seed, its amount in the serial.
				switch( (GameCommon.eADDITION_TYPE)kWon.Seed )
				{
				case GameCommon.eADDITION_TYPE.GOLD:		_Add( kAccount, WealthType.Gold, kWon.SerialID ); break;
				case GameCommon.eADDITION_TYPE.MONEY:		_Add( kAccount, WealthType.Cash, kWon.SerialID ); break;
				case GameCommon.eADDITION_TYPE.TICKET:		_Add( kAccount, WealthType.Key, kWon.SerialID ); break;
				case GameCommon.eADDITION_TYPE.STAR_POINT:	_Add( kAccount, WealthType.Star, kWon.SerialID ); break;
				}
			}
			else
			{
				kWon = m_kState.AddItem( kAccount, kWon.ItemID, kWon.Count );
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nGroupID = nGroup;
			kResponse.m_nSlotID = nSlot;
			kResponse.m_kResultItem = kWon;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultStar = kAccount.Star;
			kResponse.m_nResultKey = (short)_Have( kAccount, WealthType.Key );
			return kResponse;
		}

		/// <summary>
		/// A new board: when its time has come, or at once for the gacha result table's gold
		/// (m_bForceUpdate, the board's time then stays).
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.GACHA_RENEW )]
		private object OnGachaRenew( GameRequest kRequest, DnReqItemGachaRenew kPacket )
		{
			DnResItemGachaRenew kResponse = new DnResItemGachaRenew();
			kResponse.m_bForceUpdate = kPacket.m_bForceUpdate;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			int nNow = ServerState.Now;
			if( kPacket.m_bForceUpdate )
			{
				int nCash, nStar, nResetGold;
				GachaTask.GetCost( GameTable.Table( "gacharesult" ), out nCash, out nStar, out nResetGold );
				if( kAccount.Gold < nResetGold )
				{
					kResponse.m_nResult = NOT_ENOUGH;
					return kResponse;
				}
				kAccount.Gold -= nResetGold;
				kAccount.GachaRandomSeed = m_kState.NextRandom();
			}
			else
			{
				if( nNow < kAccount.GachaUpdateTime )
				{
					kResponse.m_nResult = NOT_YET;
					return kResponse;
				}
				m_kState.RenewGacha( kAccount, nNow );
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nSeed = kAccount.GachaRandomSeed;
			kResponse.m_nSeedUpdateTime = kAccount.GachaUpdateTime;
			kResponse.m_nResultGold = kAccount.Gold;
			return kResponse;
		}

		//================================================================================//
		//	VIP																			  //
		//================================================================================//

		/// <summary>
		/// The VIP grade that the account's points reach: it takes the grade, and the grade's
		/// extra dungeon auto-clears and altar tickets (the vip table's, over the old grade's) are
		/// added to those counters.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.VIP_GRADE_UP )]
		private object OnVipGradeUp( GameRequest kRequest, DnReqVipGradeUp kPacket )
		{
			DnResVipGradeUp kResponse = new DnResVipGradeUp();
			kResponse.m_nVipGrade = kPacket.m_nVipGrade;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THvip kNew = GameTable.Get<THvip>( kPacket.m_nVipGrade );
			if( kNew == null || kPacket.m_nVipGrade <= kAccount.VipGrade || kAccount.VIPPoint < kNew._VipPoint )
			{
				kResponse.m_nResult = GRADE_NOT_REACHED;
				return kResponse;
			}

			THvip kOld = GameTable.Get<THvip>( kAccount.VipGrade );
			int nAutoClear = kNew._AutoClear - ( kOld != null ? kOld._AutoClear : 0 );
			int nAltarTicket = kNew._AltarTicket - ( kOld != null ? kOld._AltarTicket : 0 );
			TimeCount kClear = _GetTimeCount( kAccount, eTIME_COUNT.CLEAR_INSTANCE );
			kClear.m_nMaxCount += (short)nAutoClear;
			kClear.m_nCurrentCount += (short)nAutoClear;
			TimeCount kAltar = _GetTimeCount( kAccount, eTIME_COUNT.ALTAR_DRAGON );
			kAltar.m_nMaxCount += (short)nAltarTicket;
			kAltar.m_nCurrentCount += (short)nAltarTicket;
			kAccount.VipGrade = (byte)kPacket.m_nVipGrade;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nCurrentDungeonAutoClearCnt = kClear.m_nCurrentCount;
			kResponse.m_nCurrentnAltarTicketCnt = kAltar.m_nCurrentCount;
			return kResponse;
		}

		/// <summary>
		/// A reached VIP grade's reward, once: its bit of the reward flag is set and the reward is
		/// sent as a letter to the post box.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.VIP_REWARD_ITEM )]
		private object OnVipRewardItem( GameRequest kRequest, DnReqRewardVipItem kPacket )
		{
			DnResRewardVipItem kResponse = new DnResRewardVipItem();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			kResponse.m_VipRewardItemFlag = kAccount.VipRewardItemFlag;
			int nGrade = kPacket.m_nVipTableID;
			if( nGrade < 0 || nGrade >= 32 || nGrade > kAccount.VipGrade || GameTable.Get<THvip>( nGrade ) == null )
			{
				kResponse.m_nResult = GRADE_NOT_REACHED;
				return kResponse;
			}
			if( ( kAccount.VipRewardItemFlag & ( 1 << nGrade ) ) != 0 )
			{
				kResponse.m_nResult = REWARD_TAKEN;
				return kResponse;
			}

			kAccount.VipRewardItemFlag |= 1 << nGrade;
			PostMail kMail = new PostMail();
			kMail.Category = (byte)DnPost.ePOST_TYPE.VIP_REWARD;
			kMail.PostType = kMail.Category;
			m_kState.SendMail( kAccount, kMail );

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_VipRewardItemFlag = kAccount.VipRewardItemFlag;
			return kResponse;
		}

		// Auto combat in the dungeon (the skills that use themselves) for a logged-in account.
		[DnRPC_System( DnProtocol.eSubCommand_System.AUTO_COMBAT )]
		private object OnAutoCombat( GameRequest kRequest )
		{
			DnResAutoCombat kResponse = new DnResAutoCombat();
			kResponse.m_nResult = kRequest.Session != null ? ResultCode.SUCCESS : ResultCode.NO_SESSION;
			return kResponse;
		}
	}
}
