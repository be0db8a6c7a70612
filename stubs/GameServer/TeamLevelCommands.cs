// Stand-in for the game server's command that brings team experience: the reward of a done
// achievement (System/RESULT_ACHIEVEMENT_ONE), taken once. The achievement's row ("achievement"
// table) names the reward: gold, cash, keys, hearts (star), an item, or team experience; the team
// level follows the experience through the "teamlevel" table, and a new level gives its keys.
using System.Collections.Generic;

namespace GameServer
{
	public class TeamLevelCommands
	{
		public const int NOT_DONE			= -800;		// the achievement is not done (or there is no such one)
		public const int ALREADY_REWARDED	= -801;		// its reward was taken already

		private ServerState m_kState;

		public TeamLevelCommands( ServerState kState )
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
			THachievement kRow = GameTable.Get<THachievement>( kPacket.m_nTableID );
			bool bRewarded;
			if( kRow == null || false == kAccount.AchievementsDone.TryGetValue( kPacket.m_nTableID, out bRewarded ) )
			{
				kResponse.m_nResult = NOT_DONE;
				return kResponse;
			}
			if( bRewarded )
			{
				kResponse.m_nResult = ALREADY_REWARDED;
				return kResponse;
			}

			kAccount.AchievementsDone[kPacket.m_nTableID] = true;
			TimeCount kKey = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY );
			List<DnItemNet> listItems = new List<DnItemNet>();
			switch( (DnAchievement.eREWARD_TYPE)kRow._RewardType )
			{
			case DnAchievement.eREWARD_TYPE.GOLD:
				kAccount.Gold += kRow._RewardValue;
				kResponse.m_nRewardGold = kRow._RewardValue;
				break;
			case DnAchievement.eREWARD_TYPE.CASH:
				kAccount.GameCash += kRow._RewardValue;
				kResponse.m_nRewardCash = kRow._RewardValue;
				break;
			case DnAchievement.eREWARD_TYPE.KEY:
				kKey.m_nCurrentCount += (short)kRow._RewardValue;
				kResponse.m_nRewardKey = (short)kRow._RewardValue;
				break;
			case DnAchievement.eREWARD_TYPE.STAR:
				kAccount.Star += (short)kRow._RewardValue;
				kResponse.m_nRewardStar = (short)kRow._RewardValue;
				break;
			case DnAchievement.eREWARD_TYPE.TEAM_LEVEL:
				kAccount.TeamExp += (short)kRow._RewardValue;
				break;
			case DnAchievement.eREWARD_TYPE.ITEM:
				listItems.Add( m_kState.AddItem( kAccount, kRow._RewardItemID, (short)kRow._RewardValue ) );
				break;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultKey = kKey.m_nCurrentCount;
			kResponse.m_nResultStar = kAccount.Star;
			kResponse.m_kRewardItems = listItems.ToArray();

			// A new team level gives its keys; the client adds them itself, so the reply's key count
			// is the one before them.
			short nTeamLevel = TeamLevelOf( kAccount.TeamExp );
			kResponse.m_bIsTeamLevelUp = nTeamLevel > kAccount.TeamLevel;
			if( kResponse.m_bIsTeamLevelUp )
			{
				THteamlevel kLevel = GameTable.Get<THteamlevel>( nTeamLevel );
				kKey.m_nCurrentCount += (short)( kLevel != null ? kLevel._RewardKey : 0 );
				kAccount.TeamLevel = nTeamLevel;
			}
			kResponse.m_nTeamLevel = kAccount.TeamLevel;
			kResponse.m_nTeamExp = kAccount.TeamExp;
			kResponse.m_nVipGrade = kAccount.VipGrade;
			kResponse.m_nVipPoint = kAccount.VIPPoint;
			return kResponse;
		}
	}
}
