// Stand-in for the game server's Village commands that change the player's own village: a worker
// grows an element on a nourish structure for its gold (GROW) and what has grown comes into the
// inventory once its time is up (HARVEST); a worker contract of the inventory employs a worker
// (ADD_WORKER_NPC) and an idle worker is dismissed (REMOVE_WORKER_NPC); the decorations and paints
// tried on a house are bought for their cash and gold (BUY_DECO). What grows, and the prices, are the
// settings' (FarmSettings). Each needs a session.
using System.Collections.Generic;

namespace GameServer
{
	public class FarmCommands
	{
		// The stand-in's own result codes of these commands.
		public const int NO_STRUCTURE		= -610;		// not a structure of the player's village
		public const int NO_ELEMENT			= -611;		// nothing grows of that element
		public const int NOT_ENOUGH_GOLD	= -612;
		public const int NOT_ENOUGH_CASH	= -613;
		public const int BUSY				= -614;		// something grows there already
		public const int NO_WORKER			= -615;		// every worker works (or none is employed)
		public const int NOT_RIPE			= -616;		// nothing grows there, or its time is not up
		public const int NO_ITEM			= -617;		// the item is not a worker contract of the inventory
		public const int WORKERS_FULL		= -618;
		public const int WORKER_BUSY		= -619;		// a working worker is not dismissed
		public const int NO_DECO			= -620;		// a decoration or paint that is not sold

		private ServerState m_kState;
		private FarmSettings m_kFarm;

		public FarmCommands( ServerState kState )
		{
			m_kState = kState;
			m_kFarm = kState.Settings.Farm;
		}

		[DnRPC_Village( DnProtocol.eSubCommand_Village.GROW )]
		private object OnGrow( GameRequest kRequest, DnReqVillageGrow kPacket )
		{
			DnResVillageGrow kResponse = new DnResVillageGrow();
			kResponse.m_nResult = _Grow( kRequest, kPacket, kResponse );
			if( kRequest.Session != null )
				kResponse.m_nResultGold = kRequest.Session.Account.Gold;
			return kResponse;
		}

		private int _Grow( GameRequest kRequest, DnReqVillageGrow kPacket, DnResVillageGrow kResponse )
		{
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;

			Account kAccount = kRequest.Session.Account;
			Village kVillage = kAccount.Village;
			FarmSettings.Crop kCrop;
			if( kVillage.FindStructure( kPacket.m_nStructureUnique ) == null )
				return NO_STRUCTURE;
			if( !m_kFarm.Crops.TryGetValue( kPacket.m_nElementID, out kCrop ) )
				return NO_ELEMENT;
			if( kVillage.FindWorkOnStructure( kPacket.m_nStructureUnique ) != null )
				return BUSY;
			WorkerNpcNet kWorker = kVillage.Workers.Find( w => kVillage.FindWorkOfWorker( w.m_nWorkerNpcUnique ) == null );
			if( kWorker == null )
				return NO_WORKER;
			if( kAccount.Gold < kCrop.CostGold )
				return NOT_ENOUGH_GOLD;

			kAccount.Gold -= kCrop.CostGold;
			kResponse.m_kWork = m_kState.StartWork( kAccount, kWorker.m_nWorkerNpcUnique, kPacket.m_nStructureUnique, kPacket.m_nElementID, ServerState.Now + kCrop.Seconds );
			return ResultCode.SUCCESS;
		}

		[DnRPC_Village( DnProtocol.eSubCommand_Village.HARVEST )]
		private object OnHarvest( GameRequest kRequest, DnReqVillageHarvest kPacket )
		{
			DnResVillageHarvest kResponse = new DnResVillageHarvest();
			kResponse.m_nStructureUnique = kPacket.m_nStructureUnique;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			DnResVillageWorkStatus.WorkStatusNet kWork = kAccount.Village.FindWorkOnStructure( kPacket.m_nStructureUnique );
			if( kWork == null || ServerState.Now < kWork.m_nTime )
			{
				kResponse.m_nResult = NOT_RIPE;
				return kResponse;
			}

			FarmSettings.Crop kCrop = m_kFarm.Crops[kWork.m_nElementID];
			kAccount.Village.Works.Remove( kWork );
			kResponse.m_kItem = m_kState.AddItem( kAccount, kCrop.HarvestItemID, kCrop.HarvestCount );
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		// The contract is used up; the new worker stands where the client says.
		[DnRPC_Village( DnProtocol.eSubCommand_Village.ADD_WORKER_NPC )]
		private object OnAddWorkerNpc( GameRequest kRequest, DnReqVillageAddWorkerNpc kPacket )
		{
			DnResVillageAddWorkerNpc kResponse = new DnResVillageAddWorkerNpc();
			kResponse.m_nUseItemSerialID = kPacket.m_nUseItemSerialID;
			kResponse.x = kPacket.x;
			kResponse.y = kPacket.y;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nOrderAccountUnique = kAccount.AccountUnique;
			DnItemNet kItem = kAccount.Inventory.Find( i => i.SerialID == kPacket.m_nUseItemSerialID );
			int nClassID;
			if( kItem == null || !m_kFarm.WorkerItems.TryGetValue( kItem.ItemID, out nClassID ) )
				kResponse.m_nResult = NO_ITEM;
			else if( kAccount.Village.Workers.Count >= m_kFarm.MaxWorkers )
				kResponse.m_nResult = WORKERS_FULL;
			else
			{
				if( --kItem.Count <= 0 )
					kAccount.Inventory.Remove( kItem );
				WorkerNpcNet kWorker = m_kState.AddWorkerNpc( kAccount, nClassID, WorkerNpcNet.eBORN_TYPE.BUY );
				kResponse.m_nWorkerNpcUnique = kWorker.m_nWorkerNpcUnique;
				kResponse.m_nWorkerNpcClassID = kWorker.m_nWorkerNpcClassID;
				kResponse.m_nRandomSeed = kWorker.m_nRandomSeed;
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			return kResponse;
		}

		[DnRPC_Village( DnProtocol.eSubCommand_Village.REMOVE_WORKER_NPC )]
		private object OnRemoveWorkerNpc( GameRequest kRequest, DnReqVillageRemoveWorkerNpc kPacket )
		{
			DnResVillageRemoveWorkerNpc kResponse = new DnResVillageRemoveWorkerNpc();
			kResponse.m_nWorkerNpcUnique = kPacket.m_nWorkerNpcUnique;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Village kVillage = kRequest.Session.Account.Village;
			kResponse.m_nOrderAccountUnique = kRequest.Session.Account.AccountUnique;
			WorkerNpcNet kWorker = kVillage.FindWorker( kPacket.m_nWorkerNpcUnique );
			if( kWorker == null )
				kResponse.m_nResult = NO_WORKER;
			else if( kVillage.FindWorkOfWorker( kPacket.m_nWorkerNpcUnique ) != null )
				kResponse.m_nResult = WORKER_BUSY;
			else
			{
				kVillage.Workers.Remove( kWorker );
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			return kResponse;
		}

		/// <summary>
		/// The house owns the parts and paints asked for; each one it did not own before is paid for,
		/// in cash (game cash first) and gold.
		/// </summary>
		[DnRPC_Village( DnProtocol.eSubCommand_Village.BUY_DECO )]
		private object OnBuyDeco( GameRequest kRequest, DnReqVillageBuyDeco kPacket )
		{
			DnResVillageBuyDeco kResponse = new DnResVillageBuyDeco();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			DnResVillageStructureInfo.StructureNet kHouse = kAccount.Village.FindStructure( kPacket.m_nStructureUnique );
			kResponse.m_nResult = kHouse == null ? NO_STRUCTURE : _BuyDeco( kAccount, kHouse, kPacket );
			if( kHouse != null )
				kResponse.m_kStructure = kHouse;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			return kResponse;
		}

		private int _BuyDeco( Account kAccount, DnResVillageStructureInfo.StructureNet kHouse, DnReqVillageBuyDeco kPacket )
		{
			int nCash = 0;
			long nGold = 0;
			if( !_AddPrices( kHouse.m_nPartID, kPacket.m_nPartID, m_kFarm.DecoPrices, ref nCash, ref nGold )
				|| !_AddPrices( kHouse.m_nColorID, kPacket.m_nColorID, m_kFarm.PaintPrices, ref nCash, ref nGold ) )
				return NO_DECO;
			if( kAccount.Gold < nGold )
				return NOT_ENOUGH_GOLD;
			if( kAccount.ChargeCash + kAccount.GameCash < nCash )
				return NOT_ENOUGH_CASH;

			kAccount.Gold -= nGold;
			int nFromGame = System.Math.Min( nCash, kAccount.GameCash );
			kAccount.GameCash -= nFromGame;
			kAccount.ChargeCash -= nCash - nFromGame;
			System.Array.Copy( kPacket.m_nPartID, kHouse.m_nPartID, System.Math.Min( kPacket.m_nPartID.Length, kHouse.m_nPartID.Length ) );
			System.Array.Copy( kPacket.m_nColorID, kHouse.m_nColorID, System.Math.Min( kPacket.m_nColorID.Length, kHouse.m_nColorID.Length ) );
			return ResultCode.SUCCESS;
		}

		// Adds the price of each slot that is to hold something new; false when it is not sold.
		private static bool _AddPrices( int[] nOwned, int[] nWanted, Dictionary<int, int[]> dicPrices, ref int nCash, ref long nGold )
		{
			for( int i = 0; i < nWanted.Length && i < nOwned.Length; ++i )
			{
				if( nWanted[i] == nOwned[i] || nWanted[i] == 0 )
					continue;
				int[] nPrice;
				if( !dicPrices.TryGetValue( nWanted[i], out nPrice ) )
					return false;
				nCash += nPrice[0];
				nGold += nPrice[1];
			}
			return true;
		}
	}
}
