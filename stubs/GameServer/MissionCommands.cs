// Stand-in for the game server's commands of the missions (achievements): making a period's set
// (System/MAKE_ACHIEVEMENT; the day's missions start again each day), counting what the player does
// (ACHIEVEMENT_COMPLETE), the missions done and not yet rewarded (READ_ACHIEVEMENT) and taking a
// done mission's reward, once (RESULT_ACHIEVEMENT_ONE). The missions are the rows of the
// "achievement" table (GameTable). Each needs a session.
using System.Collections.Generic;

namespace GameServer
{
	public class MissionCommands
	{
		private ServerState m_kState;

		public MissionCommands( ServerState kState )
		{
			m_kState = kState;
		}

		/// <summary>
		/// The team level of nExp: one more for each level's experience reached, in table order,
		/// up to the last level (as DnTeamLevelSystem.GetTeamLevel counts it).
		/// </summary>
		public static short TeamLevelOf( int nExp )
		{
			List<THteamlevel> listLevel = GameTable.FindAll<THteamlevel>( row => true );
			int nLevel = 1;
			foreach( THteamlevel kRow in listLevel )
			{
				if( nExp < kRow._Experience )
					break;
				++nLevel;
			}
			return (short)System.Math.Min( nLevel, listLevel.Count > 0 ? listLevel[listLevel.Count - 1].TableID : 1 );
		}

		// The day's missions start again once their day is over.
		private static void Renew( Account kAccount )
		{
			int nNow = ServerState.Now;
			if( nNow < kAccount.DayAchievementExpire )
				return;
			kAccount.Achievements.RemoveAll( a => { THachievement r = GameTable.Get<THachievement>( a.m_nTableID ); return r == null || r._Period == (int)DnAchievement.ePERIOD.DAY; } );
			kAccount.DayAchievementExpire = ServerState.NextDayStart( nNow );
		}

		// A login is the day's visit, which the missions of visits count.
		internal static void CountVisit( Account kAccount )
		{
			Renew( kAccount );
			foreach( THachievement kRow in GameTable.FindAll<THachievement>( r => r._Type == (int)DnAchievement.eTYPE.VISIT ) )
				Progress( kAccount, kRow.TableID ).m_nCount = (short)kRow._TargetCount;
		}

		// The account's progress in the mission, new at 0 when it has none.
		private static DnAchievementNet Progress( Account kAccount, int nTableID )
		{
			DnAchievementNet kNet = kAccount.Achievements.Find( a => a.m_nTableID == nTableID );
			if( kNet == null )
			{
				kNet = new DnAchievementNet();
				kNet.m_nTableID = nTableID;
				kAccount.Achievements.Add( kNet );
			}
			return kNet;
		}

		[DnRPC_System( DnProtocol.eSubCommand_System.MAKE_ACHIEVEMENT )]
		private object OnMakeAchievement( GameRequest kRequest, DnReqSystemMakeAchievement kPacket )
		{
			DnResSystemMakeAchievement kResponse = new DnResSystemMakeAchievement();
			kResponse.m_nPeriod = kPacket.m_nPeriod;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Renew( kAccount );
			List<THachievement> listRows = GameTable.FindAll<THachievement>( r => r._Period == kPacket.m_nPeriod );
			listRows.Sort( ( a, b ) => a._Orderno - b._Orderno );
			List<DnAchievementNet> listNets = new List<DnAchievementNet>();
			foreach( THachievement kRow in listRows )
				listNets.Add( Progress( kAccount, kRow.TableID ) );

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_bExpire = kPacket.m_nPeriod == (byte)DnAchievement.ePERIOD.DAY;
			kResponse.m_nExpireDate = kResponse.m_bExpire ? kAccount.DayAchievementExpire : 0;
			kResponse.m_kAchievement = listNets.ToArray();
			return kResponse;
		}

		// The player did once what missions of the type count (of the target, for those that name one).
		[DnRPC_System( DnProtocol.eSubCommand_System.ACHIEVEMENT_COMPLETE )]
		private object OnAchievementComplete( GameRequest kRequest, DnReqSystemAchievementComplete kPacket )
		{
			DnResSystemAchievementComplete kResponse = new DnResSystemAchievementComplete();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Renew( kAccount );
			foreach( THachievement kRow in GameTable.FindAll<THachievement>( r => r._Type == kPacket.m_nAchievementType ) )
			{
				if( kRow._SpecialTargetID != 0 && kRow._SpecialTargetID != kPacket.m_nSpecialTargetID )
					continue;
				DnAchievementNet kNet = Progress( kAccount, kRow.TableID );
				if( kNet.m_nCount < kRow._TargetCount )
					++kNet.m_nCount;
			}
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		[DnRPC_System( DnProtocol.eSubCommand_System.READ_ACHIEVEMENT )]
		private object OnReadAchievement( GameRequest kRequest )
		{
			DnResSystemReadAchievement kResponse = new DnResSystemReadAchievement();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Renew( kAccount );
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kAchievement = kAccount.Achievements.FindAll( a =>
			{
				THachievement r = GameTable.Get<THachievement>( a.m_nTableID );
				return r != null && !a.m_bReward && a.m_nCount >= r._TargetCount;
			} ).ToArray();
			return kResponse;
		}

		/// <summary>
		/// The reward of a done mission of the period: gold, dragon stones, keys, stars, team experience or
		/// items as its row says. It is taken once; a new team level gives its keys.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.RESULT_ACHIEVEMENT_ONE )]
		private object OnResultAchievementOne( GameRequest kRequest, DnReqSystemResultAchievementOne kPacket )
		{
			DnResSystemResultAchievementOne kResponse = new DnResSystemResultAchievementOne();
			kResponse.m_nPeriod = kPacket.m_nPeriod;
			kResponse.m_nTableIDs = kPacket.m_nTableID;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Renew( kAccount );
			THachievement kRow = GameTable.Get<THachievement>( kPacket.m_nTableID );
			DnAchievementNet kNet = kAccount.Achievements.Find( a => a.m_nTableID == kPacket.m_nTableID );
			TimeCount kKey = kAccount.TimeCounts.Find( t => t.m_nType == (byte)eTIME_COUNT.KEY );
			if( kRow == null || kRow._Period != kPacket.m_nPeriod )
				kResponse.m_nResult = ResultCode.NOT_COLLECTED;
			else if( kNet == null || kNet.m_nCount < kRow._TargetCount )
				kResponse.m_nResult = ResultCode.NOT_MASTERED;
			else if( kNet.m_bReward )
				kResponse.m_nResult = ResultCode.ALREADY_TAKEN;
			else
			{
				kNet.m_bReward = true;
				List<DnItemNet> listItems = new List<DnItemNet>();
				switch( (DnAchievement.eREWARD_TYPE)kRow._RewardType )
				{
				case DnAchievement.eREWARD_TYPE.GOLD:	kAccount.Gold += kRow._RewardValue;		kResponse.m_nRewardGold = kRow._RewardValue;			break;
				case DnAchievement.eREWARD_TYPE.CASH:	kAccount.GameCash += kRow._RewardValue;	kResponse.m_nRewardCash = kRow._RewardValue;			break;
				case DnAchievement.eREWARD_TYPE.STAR:	kAccount.Star += (short)kRow._RewardValue;	kResponse.m_nRewardStar = (short)kRow._RewardValue;	break;
				case DnAchievement.eREWARD_TYPE.KEY:
					if( kKey != null )
						kKey.m_nCurrentCount += (short)kRow._RewardValue;
					kResponse.m_nRewardKey = (short)kRow._RewardValue;
					break;
				case DnAchievement.eREWARD_TYPE.TEAM_LEVEL:
					kAccount.TeamExp += (short)kRow._RewardValue;
					break;
				case DnAchievement.eREWARD_TYPE.ITEM:
					listItems.Add( m_kState.AddItem( kAccount, kRow._RewardItemID, (short)System.Math.Max( 1, kRow._RewardValue ) ) );
					break;
				}
				kResponse.m_nResult = ResultCode.SUCCESS;
				kResponse.m_kRewardItems = listItems.ToArray();

				// A new team level gives its keys; the client adds them itself, so the reply's key
				// count is the one before them.
				short nTeamLevel = TeamLevelOf( kAccount.TeamExp );
				kResponse.m_bIsTeamLevelUp = nTeamLevel > kAccount.TeamLevel;
				kResponse.m_nResultKey = kKey != null ? kKey.m_nCurrentCount : (short)0;
				if( kResponse.m_bIsTeamLevelUp )
				{
					THteamlevel kLevel = GameTable.Get<THteamlevel>( nTeamLevel );
					if( kKey != null )
						kKey.m_nCurrentCount += (short)( kLevel != null ? kLevel._RewardKey : 0 );
					kAccount.TeamLevel = nTeamLevel;
				}
			}

			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultStar = kAccount.Star;
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				kResponse.m_nResultKey = kKey != null ? kKey.m_nCurrentCount : (short)0;
			kResponse.m_nTeamLevel = kAccount.TeamLevel;
			kResponse.m_nTeamExp = kAccount.TeamExp;
			kResponse.m_nVipGrade = kAccount.VipGrade;
			kResponse.m_nVipPoint = kAccount.VIPPoint;
			return kResponse;
		}
	}
}
