// Stand-in for the game server's dragon road commands: starting a stage of the road (START), which
// takes the stage's keys (THdragonroadstage._Key). The account's road (DragonRoadPresetID) and the
// number of its last stage cleared (DragonRoadStage) go out with the LOGIN reply; a stage starts
// only as the next one of its road (a road not begun yet begins with the first stage of any), so a
// stage further on is locked. Needs a session.
namespace GameServer
{
	public class DragonRoadCommands
	{
		// The stand-in's own results.
		public const int NO_STAGE			= -840;		// no such stage of the road
		public const int STAGE_LOCKED		= -841;		// not the next stage of the account's road
		public const int NOT_ENOUGH_KEY		= -842;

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
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nCurrentKeyCount = kKey.m_nCurrentCount;
			return kResponse;
		}
	}
}
