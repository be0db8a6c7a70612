// Stand-in for the game server's dragon road commands: starting a stage of the road (START), which
// takes the stage's keys (THdragonroadstage._Key). The account's road (DragonRoadPresetID) and the
// number of its last stage cleared (DragonRoadStage) go out with the LOGIN reply (an account on no
// road is offered ServerSettings.OfferedDragonRoadPresetID); a stage starts only as the next one of
// its road (a road not begun yet begins with the first stage of any), so a stage further on is
// locked. The end of the stage started (END) counts it cleared when it was; the random reward of the
// stage cleared last (RANDOM_REWARD), once, is one of its picking reward boxes drawn by their rates
// (each box a randombox row), sent as a letter; the reset (RESET) takes the account off its road, to
// begin a new one. Each needs a session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class DragonRoadCommands
	{
		// The stand-in's own results.
		public const int NO_STAGE			= -840;		// no such stage of the road
		public const int STAGE_LOCKED		= -841;		// not the next stage of the account's road
		public const int NOT_ENOUGH_KEY		= -842;
		public const int NOT_PLAYING		= -843;		// not the stage the account started
		public const int NO_REWARD			= -844;		// not the stage cleared last, or its reward given
		public const int NO_ROAD			= -845;		// no road to reset

		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public DragonRoadCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		[DnRPC_DragonRoad( DnProtocol.eSubCommand_DragonRoad.START )]
		private object OnStart( GameRequest kRequest, DnReqDragonRoadStart kPacket )
		{
			DnResDragonRoadStart kResponse = new DnResDragonRoadStart();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			TimeCountCommands.Refill( kAccount, m_kSettings );
			TimeCount kKey = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY );
			kResponse.m_nCurrentKeyCount = kKey != null ? kKey.m_nCurrentCount : 0;

			THdragonroadstage kStage = GameTable.Get<THdragonroadstage>( kPacket.m_nTableID );
			if( kStage == null )
			{
				kResponse.m_nResult = NO_STAGE;
				return kResponse;
			}
			bool bRoad = kAccount.DragonRoadPresetID == 0 ? kAccount.DragonRoadStage == 0 : kStage._PresetID == kAccount.DragonRoadPresetID;
			if( !bRoad || kStage._Stage != kAccount.DragonRoadStage + 1 )
			{
				kResponse.m_nResult = STAGE_LOCKED;
				return kResponse;
			}
			if( kKey == null || kKey.m_nCurrentCount < kStage._Key )
			{
				kResponse.m_nResult = NOT_ENOUGH_KEY;
				return kResponse;
			}

			kKey.m_nCurrentCount -= (short)kStage._Key;
			TimeCountCommands.Refill( kAccount, m_kSettings );
			kAccount.DragonRoadPresetID = kStage._PresetID;
			kAccount.DragonRoadPlaying = kStage.TableID;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nCurrentKeyCount = kKey.m_nCurrentCount;
			return kResponse;
		}

		[DnRPC_DragonRoad( DnProtocol.eSubCommand_DragonRoad.END )]
		private object OnEnd( GameRequest kRequest, DnReqDragonRoadEnd kPacket )
		{
			DnResDragonRoadEnd kResponse = new DnResDragonRoadEnd();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THdragonroadstage kStage = GameTable.Get<THdragonroadstage>( kPacket.m_nTableID );
			if( kStage == null || kAccount.DragonRoadPlaying != kPacket.m_nTableID )
				kResponse.m_nResult = NOT_PLAYING;
			else
			{
				kAccount.DragonRoadPlaying = 0;
				if( kPacket.m_bCompleted )
					kAccount.DragonRoadStage = kStage._Stage;
				kResponse.m_nResult = ResultCode.SUCCESS;
				kResponse.m_bCompleted = kPacket.m_bCompleted;
			}
			TimeCountCommands.Refill( kAccount, m_kSettings );
			TimeCount kKey = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY );
			kResponse.m_nPresetID = kAccount.DragonRoadPresetID;
			kResponse.m_nStageNum = kAccount.DragonRoadStage;
			kResponse.m_nResultKey = kKey != null ? kKey.m_nCurrentCount : 0;
			return kResponse;
		}

		[DnRPC_DragonRoad( DnProtocol.eSubCommand_DragonRoad.RANDOM_REWARD )]
		private object OnRandomReward( GameRequest kRequest, DnReqDragonRoadRandomReward kPacket )
		{
			DnResDragonRoadRandomReward kResponse = new DnResDragonRoadRandomReward();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THdragonroadstage kStage = GameTable.Get<THdragonroadstage>( kPacket.m_nStageTableID );
			if( kStage == null || kStage._PresetID != kAccount.DragonRoadPresetID || kStage._Stage != kAccount.DragonRoadStage || kAccount.DragonRoadRewarded == kStage.TableID )
			{
				kResponse.m_nResult = NO_REWARD;
				return kResponse;
			}

			kAccount.DragonRoadRewarded = kStage.TableID;
			DnItemNet kItem = DrawReward( m_kState, kAccount,
				new int[] { kStage._PickingReward1_RandomBoxID, kStage._PickingReward2_RandomBoxID, kStage._PickingReward3_RandomBoxID },
				new int[] { kStage._PickingReward1_Rate, kStage._PickingReward2_Rate, kStage._PickingReward3_Rate } );
			if( kItem != null )
			{
				kAccount.Inventory.Remove( kItem );
				PostMail kMail = new PostMail();
				kMail.IncludeType = (byte)DnPost.eINCLUDE_TYPE.ITEM;
				kMail.Item = kItem;
				m_kState.SendMail( kAccount, kMail );
			}
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		[DnRPC_DragonRoad( DnProtocol.eSubCommand_DragonRoad.RESET )]
		private object OnReset( GameRequest kRequest, DnReqDragonRoadReset kPacket )
		{
			DnResDragonRoadReset kResponse = new DnResDragonRoadReset();
			if( kRequest.Session == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( kRequest.Session.Account.DragonRoadPresetID == 0 )
				kResponse.m_nResult = NO_ROAD;
			else
			{
				Account kAccount = kRequest.Session.Account;
				kAccount.DragonRoadPresetID = 0;
				kAccount.DragonRoadStage = 0;
				kAccount.DragonRoadPlaying = 0;
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			return kResponse;
		}

		/// <summary>
		/// One of the reward boxes drawn by the weights of its rate, and the item of that box (its
		/// randombox rows, drawn by _GetRate) put in the account's bag; null when the boxes hold none.
		/// </summary>
		internal static DnItemNet DrawReward( ServerState kState, Account kAccount, int[] arrBox, int[] arrRate )
		{
			int nTotal = 0;
			for( int i = 0; i < arrBox.Length; ++i )
				nTotal += arrBox[i] > 0 ? Math.Max( arrRate[i], 1 ) : 0;
			if( nTotal == 0 )
				return null;
			int nPick = kState.NextRandom() % nTotal, nBox = 0;
			for( int i = 0; i < arrBox.Length && nPick >= 0; ++i )
			{
				if( arrBox[i] <= 0 )
					continue;
				nBox = arrBox[i];
				nPick -= Math.Max( arrRate[i], 1 );
			}

			THrandombox kGot = RunCommands.DrawBoxRow( kState, nBox );
			if( kGot == null )
				return null;
			return kState.AddItem( kAccount, kGot._ItemID, (short)Math.Max( kGot._MinCount, 1 ) );
		}
	}
}
