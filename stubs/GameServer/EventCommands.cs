// Stand-in for the game server's Event commands: the attendance calendar (Event/ATTENDANCE_INFO),
// whose asking checks today, once a day, and gives the day's reward (and its VIP reward to a VIP of
// the day's grade) into the account. Needs a session.
using System.Collections.Generic;

namespace GameServer
{
	public class EventCommands
	{
		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public EventCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		[DnRPC_Event( DnProtocol.eSubCommand_Event.ATTENDANCE_INFO )]
		private object OnAttendanceInfo( GameRequest kRequest )
		{
			DnResAttendanceInfo kResponse = new DnResAttendanceInfo();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			List<DnAttendanceCheckInfo> listChecks = kAccount.AttendanceChecks;
			int nNow = ServerState.Now;
			DnAttendanceCheckInfo kLast = listChecks.Count > 0 ? listChecks[listChecks.Count - 1] : null;
			if( kLast == null || kLast.m_nAttendanceCheckDate / ServerState.DAY_SECONDS != nNow / ServerState.DAY_SECONDS )
			{
				if( listChecks.Count >= m_kSettings.AttendanceRewards.Count )
					listChecks.Clear();
				DnAttendanceCheckInfo kCheck = new DnAttendanceCheckInfo();
				kCheck.m_nAttendanceCheckDate = nNow;
				kCheck.m_nVipGrade = kAccount.VipGrade;
				listChecks.Add( kCheck );

				DnAttendanceRewardInfo kDay = m_kSettings.AttendanceRewards[listChecks.Count - 1];
				Give( kAccount, (eAttendanceReward)kDay.m_nRewardType, kDay.m_nRewardItem, kDay.nRewardValue );
				if( kDay.m_nVipRewardType != 0 && kDay.m_nRewardVip <= kAccount.VipGrade )
					Give( kAccount, (eAttendanceReward)kDay.m_nVipRewardType, kDay.m_nVipRewardItem, kDay.m_nVipRewarValue );
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kAttendanceRewardInfo = m_kSettings.AttendanceRewards.ToArray();
			kResponse.m_kAttendanceCheckInfo = listChecks.ToArray();
			return kResponse;
		}

		private void Give( Account kAccount, eAttendanceReward eType, long nItemID, long nValue )
		{
			switch( eType )
			{
			case eAttendanceReward.GOLD:	kAccount.Gold += nValue;				break;
			case eAttendanceReward.CASH:	kAccount.GameCash += (int)nValue;		break;
			case eAttendanceReward.HEART:	kAccount.Star += (short)nValue;		break;
			case eAttendanceReward.ITEM:	m_kState.AddItem( kAccount, (int)nItemID, (short)nValue );	break;
			case eAttendanceReward.KEY:
			case eAttendanceReward.TICKET:
				TimeCount kCount = kAccount.TimeCounts.Find( t => t.m_nType == (byte)( eType == eAttendanceReward.KEY ? eTIME_COUNT.KEY : eTIME_COUNT.PVP ) );
				if( kCount != null )
					kCount.m_nCurrentCount += (short)nValue;
				break;
			}
		}
	}
}
