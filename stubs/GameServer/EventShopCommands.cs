// Stand-in for the game server's event shop (Event/EVENT_SHOP_INFO, EVENT_SHOP_BUY): its goods are
// the item store rows (GameTable) of the category whose store type is EVENT, each sold for its
// price in gold, cash or stars from the account's wallet into its inventory. Needs a session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class EventShopCommands
	{
		private ServerState m_kState;

		public EventShopCommands( ServerState kState )
		{
			m_kState = kState;
		}

		// The item store rows of the event shop's categories.
		public static List<THitemstore> Goods()
		{
			List<THitemstorecategory> listCategory = GameTable.FindAll<THitemstorecategory>( c => c._StoreType == (int)eSTORE_TYPE.EVENT );
			return GameTable.FindAll<THitemstore>( r => listCategory.Exists( c => c.TableID == r._CategoryID ) );
		}

		[DnRPC_Event( DnProtocol.eSubCommand_Event.EVENT_SHOP_INFO )]
		private object OnEventShopInfo( GameRequest kRequest )
		{
			DnResEventShopInfo kResponse = new DnResEventShopInfo();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kEventShopInfo = Goods().ConvertAll( r => new DnEventShopNet { m_nID = r.TableID } ).ToArray();
			return kResponse;
		}

		[DnRPC_Event( DnProtocol.eSubCommand_Event.EVENT_SHOP_BUY )]
		private object OnEventShopBuy( GameRequest kRequest, DnReqEventShopBuy kPacket )
		{
			DnResEventShopBUy kResponse = new DnResEventShopBUy();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THitemstore kRow = Goods().Find( r => r.TableID == kPacket.m_nID );
			int nItemID = kRow == null ? 0 : ( kRow._ItemID > 0 ? kRow._ItemID : kRow._RandomBoxID );
			WealthType ePrice = kRow == null ? WealthType.NONE : (WealthType)kRow._PriceType;
			if( GameTable.Get<THitem>( nItemID ) == null || ( ePrice != WealthType.Gold && ePrice != WealthType.Cash && ePrice != WealthType.Star ) )
				kResponse.m_nResult = ShopCommands.NOT_ON_SALE;
			else if( ShopCommands._Have( kAccount, ePrice ) < kRow._PriceAmount )
				kResponse.m_nResult = ShopCommands.NOT_ENOUGH;
			else if( ShopCommands._IsInventoryFull( kAccount ) )
				kResponse.m_nResult = ShopCommands.INVENTORY_FULL;
			else
			{
				ShopCommands._Add( kAccount, ePrice, -kRow._PriceAmount );
				kResponse.m_kResultItems = new DnItemNet[] { m_kState.AddItem( kAccount, nItemID, (short)Math.Max( 1, kRow._Amount ) ) };
				kResponse.m_nResult = ResultCode.SUCCESS;
			}

			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultStar = kAccount.Star;
			kResponse.m_nResultKey = (short)ShopCommands._Have( kAccount, WealthType.Key );
			kResponse.m_nResultTicket = (short)ShopCommands._Have( kAccount, WealthType.Ticket );
			kResponse.m_nVipPoint = kAccount.VIPPoint;
			return kResponse;
		}
	}
}
