// Stand-in for the game server's Exchange commands, across accounts: an item of the inventory (all
// of a stack or part of it) goes on sale for a price in gold (REGISTER); the search finds the
// products of every account still on sale, the newest first, a page at a time (SEARCH); the
// seller's own products (REGISTER_LIST); another account's product is bought: the buyer pays its
// gold and gets the item by mail, the seller gets the gold by mail (BUY); the seller takes a product
// off sale and gets the item back by mail (REGISTER_CANCEL). Each needs a session.
using System.Collections.Generic;

namespace GameServer
{
	public class ExchangeCommands
	{
		public const int SEARCH_PAGE_SIZE	= 10;

		// The stand-in's own result codes; the buy's are the client's (DnResult).
		public const int NO_ITEM			= -700;		// not an item of the inventory, or too few of it
		public const int BAD_PRICE			= -701;
		public const int NO_PRODUCT			= -702;		// not one of the seller's products
		public const int OWN_PRODUCT		= -703;		// one's own product is not bought

		private ServerState m_kState;

		public ExchangeCommands( ServerState kState )
		{
			m_kState = kState;
		}

		[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.REGISTER )]
		private object OnRegister( GameRequest kRequest, DnReqExchangeRegister kPacket )
		{
			DnResExchangeRegister kResponse = new DnResExchangeRegister();
			kResponse.m_nItemSerialID = kPacket.m_nSerialID;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			DnItemNet kItem = kAccount.Inventory.Find( i => i.SerialID == kPacket.m_nSerialID );
			if( kItem == null || kPacket.m_nCount < 1 || kItem.Count < kPacket.m_nCount )
			{
				kResponse.m_nResult = NO_ITEM;
				return kResponse;
			}
			if( kPacket.m_nSellPrice < 1 )
			{
				kResponse.m_nResult = BAD_PRICE;
				return kResponse;
			}

			// All of the stack goes on sale as it is; part of it, as a new item of that count.
			DnItemNet kSold = kItem;
			if( kItem.Count > kPacket.m_nCount )
			{
				kItem.Count -= kPacket.m_nCount;
				kSold = m_kState.NewItem( kItem.ItemID, kPacket.m_nCount );
			}
			kAccount.Inventory.Remove( kSold );

			ExchangeListing kListing = new ExchangeListing();
			kListing.Item = kSold;
			kListing.Product = new DnProduct();
			kListing.Product.m_nProductID = m_kState.NextProductID++;
			kListing.Product.m_nSellerAccountUnique = kAccount.AccountUnique;
			kListing.Product.m_nSellPrice = kPacket.m_nSellPrice;
			kListing.Product.m_nExpireDate = ServerState.Now + m_kState.Settings.Farm.ExchangeSeconds;
			kListing.Product.m_nItemID = kSold.ItemID;
			kListing.Product.m_nCount = (byte)kSold.Count;
			kListing.Product.m_nSeed = kSold.Seed;
			kListing.Product.m_nEnchant = kSold.Enchant;
			NetworkUtility.StringToChar( kAccount.NickName, kListing.Product.m_szSellerNickName );
			m_kState.ExchangeListings.Add( kListing );

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nItemRemainCount = (byte)( kSold == kItem ? 0 : kItem.Count );
			return kResponse;
		}

		// The products on sale (any seller's) of the item asked for (0: any item), a page at a time.
		[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.SEARCH )]
		private object OnSearch( GameRequest kRequest, DnReqExchangeSearch kPacket )
		{
			DnResExchangeSearch kResponse = new DnResExchangeSearch();
			kResponse.m_nRequestPage = kPacket.m_nRequestPage;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			int nNow = ServerState.Now;
			List<DnProduct> listFound = new List<DnProduct>();
			foreach( ExchangeListing kListing in m_kState.ExchangeListings )
			{
				if( kListing.Product.m_nExpireDate > nNow && ( kPacket.m_nItemID == 0 || kPacket.m_nItemID == kListing.Product.m_nItemID ) )
					listFound.Add( kListing.Product );
			}

			// The newest first.
			listFound.Reverse();
			int nStart = System.Math.Max( 0, kPacket.m_nRequestPage - 1 ) * SEARCH_PAGE_SIZE;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nTotalCount = listFound.Count;
			kResponse.m_kProducts = listFound.GetRange( System.Math.Min( nStart, listFound.Count ), System.Math.Max( 0, System.Math.Min( SEARCH_PAGE_SIZE, listFound.Count - nStart ) ) ).ToArray();
			return kResponse;
		}

		[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.REGISTER_LIST )]
		private object OnRegisterList( GameRequest kRequest )
		{
			DnResExchangeRegisterList kResponse = new DnResExchangeRegisterList();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			long nAccountUnique = kRequest.Session.Account.AccountUnique;
			List<DnProduct> listOwn = new List<DnProduct>();
			foreach( ExchangeListing kListing in m_kState.ExchangeListings )
			{
				if( kListing.Product.m_nSellerAccountUnique == nAccountUnique )
					listOwn.Add( kListing.Product );
			}
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kProducts = listOwn.ToArray();
			return kResponse;
		}

		/// <summary>
		/// A product gone or run out is RESERVE_BUY_PRODUCT, gold short of its price RESERVE_BUY (the
		/// client's codes); m_nResultCash is the gold the buyer has left.
		/// </summary>
		[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.BUY )]
		private object OnBuy( GameRequest kRequest, DnReqExchangeBuy kPacket )
		{
			DnResExchangeBuy kResponse = new DnResExchangeBuy();
			kResponse.m_nProductID = kPacket.m_nProductID;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kBuyer = kRequest.Session.Account;
			ExchangeListing kListing = m_kState.ExchangeListings.Find( l => l.Product.m_nProductID == kPacket.m_nProductID );
			int nNow = ServerState.Now;
			if( kListing == null || kListing.Product.m_nExpireDate <= nNow )
				kResponse.m_nResult = (int)DnResult.RESERVE_BUY_PRODUCT;
			else if( kListing.Product.m_nSellerAccountUnique == kBuyer.AccountUnique )
				kResponse.m_nResult = OWN_PRODUCT;
			else if( kBuyer.Gold < kListing.Product.m_nSellPrice )
				kResponse.m_nResult = (int)DnResult.RESERVE_BUY;
			else
			{
				kBuyer.Gold -= kListing.Product.m_nSellPrice;
				m_kState.ExchangeListings.Remove( kListing );
				_Mail( kBuyer, kListing.Item, 0, nNow );
				Account kSeller = m_kState.FindAccount( kListing.Product.m_nSellerAccountUnique );
				if( kSeller != null )
					_Mail( kSeller, null, kListing.Product.m_nSellPrice, nNow );
				kResponse.m_nBuyPrice = kListing.Product.m_nSellPrice;
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			kResponse.m_nResultCash = (int)kBuyer.Gold;
			return kResponse;
		}

		[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.REGISTER_CANCEL )]
		private object OnRegisterCancel( GameRequest kRequest, DnReqExchangeRegisterCancel kPacket )
		{
			DnResExchangeRegisterCancel kResponse = new DnResExchangeRegisterCancel();
			kResponse.m_nProductID = kPacket.m_nProductID;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			ExchangeListing kListing = m_kState.ExchangeListings.Find( l => l.Product.m_nProductID == kPacket.m_nProductID && l.Product.m_nSellerAccountUnique == kAccount.AccountUnique );
			if( kListing == null )
			{
				kResponse.m_nResult = NO_PRODUCT;
				return kResponse;
			}

			m_kState.ExchangeListings.Remove( kListing );
			_Mail( kAccount, kListing.Item, 0, ServerState.Now );
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		// A letter that holds the item, or else the gold.
		private void _Mail( Account kAccount, DnItemNet kItem, long nGold, int nNow )
		{
			PostMail kMail = new PostMail();
			kMail.SendTime = nNow;
			kMail.IncludeType = (byte)( kItem != null ? DnPost.eINCLUDE_TYPE.ITEM : DnPost.eINCLUDE_TYPE.GOLD );
			if( kItem != null )
				kMail.Item = kItem;
			kMail.Gold = nGold;
			m_kState.SendMail( kAccount, kMail );
		}
	}
}
