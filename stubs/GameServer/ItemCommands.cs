// Stand-in for the game server's Item commands that the login sequence sends: the inventory
// (GET_INVENTORY, by page), the random item store's offer (RANDOM_ITEM_STORE), a treasure box whose
// day is over (RESET_TREASURE_BOX), and the party cost exemptions that start again each day
// (RESET_PARTY_COST_EXEMPTION_CNT). Each needs a session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class ItemCommands
	{
		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public ItemCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		/// <summary>
		/// One page of the account's inventory (DnReqItemGetInventory.m_nPage, from 1; a request
		/// without a payload asks for the first), the number of pages, and the focus of each of the
		/// account's heroes.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.GET_INVENTORY )]
		private object OnGetInventory( GameRequest kRequest )
		{
			DnResItemGetInventory kResponse = new DnResItemGetInventory();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			int nPage = 1;
			if( kRequest.HasMore )
				nPage = Math.Max( 1, kRequest.Read<DnReqItemGetInventory>().m_nPage );

			Account kAccount = kRequest.Session.Account;
			int nPageSize = Math.Max( 1, m_kSettings.InventoryPageSize );
			int nMaxPage = Math.Max( 1, ( kAccount.Inventory.Count + nPageSize - 1 ) / nPageSize );
			int nStart = Math.Min( ( nPage - 1 ) * nPageSize, kAccount.Inventory.Count );
			int nCount = Math.Min( nPageSize, kAccount.Inventory.Count - nStart );

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nMaxPage = nMaxPage;
			kResponse.m_kInventory = kAccount.Inventory.GetRange( nStart, nCount ).ToArray();

			List<DnHeroFocusInfo> listFocus = new List<DnHeroFocusInfo>();
			foreach( Character kCharacter in kAccount.Characters )
			{
				DnHeroFocusInfo kFocus = new DnHeroFocusInfo();
				kFocus.m_nCharacterUnique = kCharacter.CharacterUnique;
				kFocus.m_bFocus = kCharacter.Focus;
				listFocus.Add( kFocus );
			}
			kResponse.m_kHeroFocusInfo = listFocus.ToArray();
			return kResponse;
		}

		// The offer now: a new one (nothing bought) when the old one has run out.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.RANDOM_ITEM_STORE )]
		private object OnRandomItemStore( GameRequest kRequest )
		{
			DnResItemRandomItemStore kResponse = new DnResItemRandomItemStore();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			m_kState.RenewItemStore( kAccount, ServerState.Now );
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nRandomItemSeed = kAccount.ItemStoreRandomSeed;
			kResponse.m_nRandomItemUpdateSeconds = kAccount.ItemStoreUpdateTime;
			kResponse.m_bBuys = (bool[])kAccount.ItemStoreBuys.Clone();
			return kResponse;
		}

		/// <summary>
		/// The treasure box of the type: once its day is over it starts again (nothing bought, until
		/// the start of the next day, the quest of the request); an account without that box gets it
		/// so. A box whose day is not over is sent as it is.
		/// </summary>
		[DnRPC_Item( DnProtocol.eSubCommand_Item.RESET_TREASURE_BOX )]
		private object OnResetTreasureBox( GameRequest kRequest, DnReqTreasureBoxReset kPacket )
		{
			DnResTreasureBoxReset kResponse = new DnResTreasureBoxReset();
			kResponse.m_kTreasureBoxInfo.m_nType = kPacket.m_nType;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			DnTreasureBoxNet kBox = kAccount.TreasureBoxes.Find( b => b.m_nType == kPacket.m_nType );
			if( kBox == null )
			{
				kBox = new DnTreasureBoxNet();
				kBox.m_nType = kPacket.m_nType;
				kAccount.TreasureBoxes.Add( kBox );
			}

			int nNow = ServerState.Now;
			if( nNow >= kBox.m_nBuyExpireDate )
			{
				kBox.m_nBuyCnt = 0;
				kBox.m_nBuyExpireDate = ServerState.NextDayStart( nNow );
				kBox.m_nReciveQuest = kPacket.m_nQuest;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kTreasureBoxInfo.Set( kBox );
			return kResponse;
		}

		// The exemptions used today and when they start again; at the start of a day none are used.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.RESET_PARTY_COST_EXEMPTION_CNT )]
		private object OnResetPartyCostExemptionCnt( GameRequest kRequest )
		{
			DnResResetPartyCostExemptionCnt kResponse = new DnResResetPartyCostExemptionCnt();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			int nNow = ServerState.Now;
			if( nNow >= kAccount.PartyCostExemptionUpdateDate )
			{
				kAccount.PartyCostExemptionCnt = 0;
				kAccount.PartyCostExemptionUpdateDate = ServerState.NextDayStart( nNow );
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nPartyCostExemptionCnt = kAccount.PartyCostExemptionCnt;
			kResponse.m_nPartyCostExemptionUpdateDate = kAccount.PartyCostExemptionUpdateDate;
			return kResponse;
		}
	}
}
