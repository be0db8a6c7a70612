// Stand-in for the game server's counters that refill with time (keys, tickets...): a counter below
// its maximum gets a point back each refill time of its type (ServerSettings), from the time its
// next point is due (TimeCount.m_nUpdateSeconds); a counter that was spent without a time set gets
// one from now. System/TIME_COUNT_UPDATE answers a counter as it is then; the LOGIN reply's are
// brought up to date first (Refill). Needs a session.
namespace GameServer
{
	public class TimeCountCommands
	{
		private ServerSettings m_kSettings;

		public TimeCountCommands( ServerState kState )
		{
			m_kSettings = kState.Settings;
		}

		// The account's counters as they are now.
		public static void Refill( Account kAccount, ServerSettings kSettings )
		{
			int nNow = ServerState.Now;
			foreach( TimeCount kCount in kAccount.TimeCounts )
			{
				int nRefill;
				if( !kSettings.TimeCountRefillSeconds.TryGetValue( (eTIME_COUNT)kCount.m_nType, out nRefill ) || nRefill <= 0 )
					continue;
				if( kCount.IsFullCount )
				{
					kCount.m_nUpdateSeconds = 0;
					continue;
				}
				if( kCount.m_nUpdateSeconds <= 0 )
					kCount.m_nUpdateSeconds = nNow + nRefill;
				if( nNow < kCount.m_nUpdateSeconds )
					continue;

				int nPoints = 1 + ( nNow - kCount.m_nUpdateSeconds ) / nRefill;
				kCount.m_nCurrentCount = (short)System.Math.Min( kCount.m_nMaxCount, kCount.m_nCurrentCount + nPoints );
				kCount.m_nUpdateSeconds = kCount.IsFullCount ? 0 : kCount.m_nUpdateSeconds + nPoints * nRefill;
			}
		}

		[DnRPC_System( DnProtocol.eSubCommand_System.TIME_COUNT_UPDATE )]
		private object OnTimeCountUpdate( GameRequest kRequest, DnReqSystemTimeCountUpdate kPacket )
		{
			DnResSystemTimeCountUpdate kResponse = new DnResSystemTimeCountUpdate();
			kResponse.m_nType = kPacket.m_nType;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Refill( kAccount, m_kSettings );
			TimeCount kCount = kAccount.TimeCounts.Find( t => t.m_nType == kPacket.m_nType );
			if( kCount == null )
			{
				kResponse.m_nResult = ResultCode.NOT_COLLECTED;
				return kResponse;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nCurrentCount = kCount.m_nCurrentCount;
			kResponse.m_nUpdateSeconds = kCount.m_nUpdateSeconds;
			return kResponse;
		}
	}
}
