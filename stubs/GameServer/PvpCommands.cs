// Stand-in for the game server's PvP and ranking commands: the tag team (Char/PVP_ADD_CHAR, kept as
// the account's TagMatchCharacterIndex, which the LOGIN reply carries), a match asked for
// (PVP_TAG_MATCH: the rival's team; PVP_AUTO_MATCH: a rival's character), each taking a PvP ticket,
// and the rankings (Search/RANKING_LIST), computed from the accounts as they are. Each needs a
// session.
//
// The rankings rank the accounts that have a character, best first (ties: the older account
// first), by a point of each kind: CHARACTER_POINT_TOTAL the levels of all its characters added up,
// TEAM_LEVEL its team level, DUNGEON_CLEAR_RANK_WORLD the stars of the world map's stages it has
// cleared, PVP_TAGMATCH its PvP points. A row shows the account's character that ranks (its highest
// level, the first of its slots on a tie); Char/CHAR_INFO of that account with character 0 answers
// that character. A page is RankingTask.RANKING_PAGE_SIZE rows; a request for the rows from 0
// asks for the page that holds the account's own place.
//
// A match's rival is another account with characters whose PvP points are nearest the account's
// (ties: the older account). Its team is its own tag team, or while it has none its first three
// characters; an auto match fights its current character (or its first).
//
// A match's result (PVP_RESULT) counts once for the match asked for: the points change by the
// pvpresult row of the rival's points less the account's (never below 0); a win adds one to the
// win streak and the pvpresultstreak row of the streak's points and gold, a loss ends the streak.
// The record and the log (PVP_LOG, pages of PVP_LOG_PAGE, the newest first) keep the match.
// PVP_SYNC_POINT answers an account's points and streak.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class PvpCommands
	{
		// The stand-in's own results.
		public const int BAD_SLOT		= -800;		// not a slot of the tag team (1 to 3)
		public const int TEAM_NOT_FULL	= -801;		// a tag match needs a character in each slot
		public const int NO_TICKET		= -802;
		public const int NO_RIVAL		= -803;		// no other account has characters
		public const int NO_RANKING		= -804;		// not a kind of ranking that is kept
		public const int NO_MATCH		= -805;		// no match asked for waits for its result
		public const int PVP_LOG_PAGE	= 10;

		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public PvpCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		//================================================================================//
		//	The tag team and the matches												  //
		//================================================================================//

		[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_ADD_CHAR )]
		private object OnPvpAddChar( GameRequest kRequest, DnReqCharPVPAddChar kPacket )
		{
			DnResCharPVPAddChar kResponse = new DnResCharPVPAddChar();
			kResponse.m_nIndex = kPacket.m_nIndex;
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			kResponse.m_nResult = _AddChar( kRequest, kPacket );
			return kResponse;
		}

		private int _AddChar( GameRequest kRequest, DnReqCharPVPAddChar kPacket )
		{
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;

			Account kAccount = kRequest.Session.Account;
			if( kPacket.m_nIndex < 1 || kPacket.m_nIndex > kAccount.TagMatchCharacterIndex.Length )
				return BAD_SLOT;

			// The team keeps slot numbers (from 1); 0 empties the place. A character stands in one
			// place only.
			byte nSlot = 0;
			if( kPacket.m_nCharacterUnique != 0 )
			{
				int nIndex = kAccount.SlotOf( kPacket.m_nCharacterUnique );
				if( nIndex < 0 )
					return ResultCode.NO_CHARACTER;
				nSlot = (byte)( nIndex + 1 );
				for( int i = 0; i < kAccount.TagMatchCharacterIndex.Length; ++i )
				{
					if( kAccount.TagMatchCharacterIndex[i] == nSlot )
						kAccount.TagMatchCharacterIndex[i] = 0;
				}
			}
			kAccount.TagMatchCharacterIndex[kPacket.m_nIndex - 1] = nSlot;
			return ResultCode.SUCCESS;
		}

		// The characters of the account's tag team, in the order of its places.
		private static List<Character> TagTeam( Account kAccount )
		{
			List<Character> list = new List<Character>();
			foreach( byte nSlot in kAccount.TagMatchCharacterIndex )
			{
				if( nSlot > 0 && nSlot <= kAccount.Slots.Length && kAccount.Slots[nSlot - 1] != null )
					list.Add( kAccount.Slots[nSlot - 1] );
			}
			return list;
		}

		private Account _FindRival( Account kAccount )
		{
			Account kRival = null;
			foreach( Account kOther in m_kState.Accounts )
			{
				if( kOther == kAccount || kOther.CharacterCount == 0 )
					continue;
				if( kRival == null || Math.Abs( (long)kOther.Point - kAccount.Point ) < Math.Abs( (long)kRival.Point - kAccount.Point ) )
					kRival = kOther;
			}
			return kRival;
		}

		// A ticket for the match, and its rival; the result is 0 when both are had.
		private int _Match( GameRequest kRequest, bool bTag, out Account kRival, out TimeCount kTicket )
		{
			kRival = null;
			kTicket = null;
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;

			Account kAccount = kRequest.Session.Account;
			TimeCountCommands.Refill( kAccount, m_kSettings );
			kTicket = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.PVP );
			if( bTag && TagTeam( kAccount ).Count < kAccount.TagMatchCharacterIndex.Length )
				return TEAM_NOT_FULL;
			if( kTicket == null || kTicket.m_nCurrentCount <= 0 )
				return NO_TICKET;
			kRival = _FindRival( kAccount );
			if( kRival == null )
				return NO_RIVAL;

			--kTicket.m_nCurrentCount;
			TimeCountCommands.Refill( kAccount, m_kSettings );
			kAccount.PvpRival = kRival.AccountUnique;
			return 0;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_TAG_MATCH )]
		private object OnPvpTagMatch( GameRequest kRequest )
		{
			DnResCharPvpTagMatch kResponse = new DnResCharPvpTagMatch();
			Account kRival;
			TimeCount kTicket;
			int nResult = _Match( kRequest, true, out kRival, out kTicket );
			if( kTicket != null )
			{
				kResponse.m_nPVPCount = kTicket.m_nCurrentCount;
				kResponse.m_nPVPUpdateSeconds = kTicket.m_nUpdateSeconds;
			}
			if( nResult != 0 )
			{
				kResponse.m_nResult = nResult;
				return kResponse;
			}

			List<Character> listTeam = TagTeam( kRival );
			for( int i = 0; listTeam.Count < kResponse.m_nTagMatchCharacters.Length && i < kRival.Slots.Length; ++i )
			{
				if( kRival.Slots[i] != null && !listTeam.Contains( kRival.Slots[i] ) )
					listTeam.Add( kRival.Slots[i] );
			}
			for( int i = 0; i < listTeam.Count && i < kResponse.m_nTagMatchCharacters.Length; ++i )
				kResponse.m_nTagMatchCharacters[i] = listTeam[i].CharacterUnique;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nPvpStartTime = ServerState.Now;
			kResponse.m_nAccountUnique = kRival.AccountUnique;
			kResponse.m_nClass = listTeam[0].ClassID;
			kResponse.m_nLevel = (byte)listTeam[0].Level;
			NetworkUtility.StringToChar( kRival.NickName, kResponse.m_szNickName );
			kResponse.m_nPoint = kRival.Point;
			kResponse.m_nCurrentRanking = _Place( kRival, eRANK_TYPE.PVP_TAGMATCH );
			kResponse.m_nContinueCount = kRival.ContinueCount;
			return kResponse;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_AUTO_MATCH )]
		private object OnPvpAutoMatch( GameRequest kRequest )
		{
			DnResCharPvpAutoMatch kResponse = new DnResCharPvpAutoMatch();
			Account kRival;
			TimeCount kTicket;
			int nResult = _Match( kRequest, false, out kRival, out kTicket );
			if( kTicket != null )
			{
				kResponse.m_nPVPCount = kTicket.m_nCurrentCount;
				kResponse.m_nPVPUpdateSeconds = kTicket.m_nUpdateSeconds;
			}
			if( nResult != 0 )
			{
				kResponse.m_nResult = nResult;
				return kResponse;
			}

			Character kCharacter = kRival.CurrentCharacter ?? kRival.Characters[0];
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nPvpStartTime = ServerState.Now;
			kResponse.m_nAccountUnique = kRival.AccountUnique;
			kResponse.m_nCharacterUnique = kCharacter.CharacterUnique;
			NetworkUtility.StringToChar( kRival.NickName, kResponse.m_szNickName );
			kResponse.m_nClass = kCharacter.ClassID;
			kResponse.m_nPoint = kRival.Point;
			kResponse.m_nCurrentRanking = _Place( kRival, eRANK_TYPE.PVP_TAGMATCH );
			return kResponse;
		}

		//================================================================================//
		//	The result, the points and the log											  //
		//================================================================================//

		[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_RESULT )]
		private object OnPvpResult( GameRequest kRequest, DnReqCharPvpResult kPacket )
		{
			DnResCharPvpResult kResponse = new DnResCharPvpResult();
			kResponse.m_bPvPMode = kPacket.m_bPvPMode;
			Account kAccount = kRequest.Session != null ? kRequest.Session.Account : null;
			Account kRival = kAccount != null ? m_kState.FindAccount( kAccount.PvpRival ) : null;
			if( kAccount == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( kRival == null )
				kResponse.m_nResult = NO_MATCH;
			else if( kPacket.m_nPvpResult < (byte)ePVP_RESULT.WIN || kPacket.m_nPvpResult > (byte)ePVP_RESULT.DRAW )
				kResponse.m_nResult = ResultCode.BAD_REQUEST;
			if( kResponse.m_nResult != 0 )
				return kResponse;

			kAccount.PvpRival = 0;
			ePVP_RESULT eResult = (ePVP_RESULT)kPacket.m_nPvpResult;
			int nDiff = kRival.Point - kAccount.Point;
			THpvpresult kBand = GameTable.Find<THpvpresult>( r => r._RankingPointMinDiff <= nDiff && nDiff <= r._RankingPointMaxDiff );
			int nAdd = 0;
			if( kBand != null )
				nAdd = eResult == ePVP_RESULT.WIN ? kBand._RankingtPointResultWin : eResult == ePVP_RESULT.LOSE ? kBand._RankingtPointResultLoss : kBand._RankingtPointResultDraw;
			if( eResult == ePVP_RESULT.WIN )
			{
				++kAccount.PvpWin;
				++kAccount.ContinueCount;
				THpvpresultstreak kStreak = GameTable.Find<THpvpresultstreak>( r => r._ResultStreakMin <= kAccount.ContinueCount && kAccount.ContinueCount <= r._ResultStreakMax );
				if( kStreak != null )
				{
					nAdd += kStreak._ResultStreakRankingPoint;
					kResponse.m_nRewardGold = kStreak._ResultStreakGold;
					kAccount.Gold += kStreak._ResultStreakGold;
				}
			}
			else
			{
				if( eResult == ePVP_RESULT.LOSE )
					++kAccount.PvpLose;
				else
					++kAccount.PvpDraw;
				kAccount.ContinueCount = 0;
			}
			nAdd = Math.Max( nAdd, -kAccount.Point );
			kAccount.Point += nAdd;

			DnResCharPvpLog.PvpLog kLog = new DnResCharPvpLog.PvpLog();
			kLog.m_nAccountUnique = kRival.AccountUnique;
			kLog.m_nCharacterUnique = kRival.CurrentCharacterUnique;
			kLog.m_nPvpTime = ServerState.Now;
			NetworkUtility.StringToChar( kRival.NickName, kLog.m_szNickName );
			kLog.m_bADMode = !kPacket.m_bPvPMode;
			kLog.m_nPvpResult = kPacket.m_nPvpResult;
			kLog.m_nRewardPoint = nAdd;
			kAccount.PvpLogs.Insert( 0, kLog );

			TimeCount kTicket = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.PVP );
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nAddRankingPoint = nAdd;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nContinueCount = kAccount.ContinueCount;
			kResponse.m_nWinCnt = kAccount.PvpWin;
			kResponse.m_nLoseCnt = kAccount.PvpLose;
			kResponse.m_nDrawCnt = kAccount.PvpDraw;
			kResponse.m_nTotalPoint = kAccount.Point;
			kResponse.m_nCurrentTicketCnt = kTicket != null ? kTicket.m_nCurrentCount : (short)0;
			return kResponse;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_SYNC_POINT )]
		private object OnPvpSyncPoint( GameRequest kRequest, DnReqPvpTagMatchSyncPoint kPacket )
		{
			DnResPvpTagMatchSyncPoint kResponse = new DnResPvpTagMatchSyncPoint();
			Account kAccount = kRequest.Session != null ? m_kState.FindAccount( kPacket.m_nAccountUnique ) : null;
			if( kRequest.Session == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( kAccount == null )
				kResponse.m_nResult = ResultCode.NO_ACCOUNT;
			else
			{
				kResponse.m_nResult = ResultCode.SUCCESS;
				kResponse.m_nPoint = kAccount.Point;
				kResponse.m_nContinueCount = kAccount.ContinueCount;
			}
			return kResponse;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.PVP_LOG )]
		private object OnPvpLog( GameRequest kRequest, DnReqCharPvpLog kPacket )
		{
			DnResCharPvpLog kResponse = new DnResCharPvpLog();
			kResponse.m_nRequestPage = kPacket.m_nRequestPage;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}
			List<DnResCharPvpLog.PvpLog> listLogs = kRequest.Session.Account.PvpLogs;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nMaxPage = Math.Max( 1, ( listLogs.Count + PVP_LOG_PAGE - 1 ) / PVP_LOG_PAGE );
			int nBegin = ( kPacket.m_nRequestPage - 1 ) * PVP_LOG_PAGE;
			if( nBegin >= 0 && nBegin < listLogs.Count )
				kResponse.m_kLogs = listLogs.GetRange( nBegin, Math.Min( PVP_LOG_PAGE, listLogs.Count - nBegin ) ).ToArray();
			return kResponse;
		}

		//================================================================================//
		//	Rankings																	  //
		//================================================================================//

		// The account's point in a ranking of the kind; false for a kind that is not kept.
		private static bool TryPoint( Account kAccount, eRANK_TYPE eType, out int nPoint )
		{
			nPoint = 0;
			switch( eType )
			{
			case eRANK_TYPE.CHARACTER_POINT_TOTAL:
				foreach( Character kCharacter in kAccount.Characters )
					nPoint += kCharacter.Level;
				return true;
			case eRANK_TYPE.TEAM_LEVEL:
				nPoint = kAccount.TeamLevel;
				return true;
			case eRANK_TYPE.DUNGEON_CLEAR_RANK_WORLD:
				foreach( DungeonClearInfo kClear in kAccount.DungeonClears )
				{
					THdungeonset kStage = GameTable.Get<THdungeonset>( kClear.m_nDungeonTableID );
					if( kStage != null && kStage._DungeonType == (int)eDUNGEON_TYPE.NORMAL )
						nPoint += kClear.m_nClearRank;
				}
				return true;
			case eRANK_TYPE.PVP_TAGMATCH:
				nPoint = kAccount.Point;
				return true;
			}
			return false;
		}

		// The accounts in the ranking of the kind, best first.
		private List<Account> _Ranked( eRANK_TYPE eType )
		{
			List<Account> list = m_kState.Accounts.FindAll( a => a.CharacterCount > 0 );
			list.Sort( ( a, b ) =>
			{
				int nA, nB;
				TryPoint( a, eType, out nA );
				TryPoint( b, eType, out nB );
				return nA != nB ? nB.CompareTo( nA ) : a.AccountUnique.CompareTo( b.AccountUnique );
			} );
			return list;
		}

		// The account's place in the ranking of the kind (from 1); 0 when it is not ranked.
		private int _Place( Account kAccount, eRANK_TYPE eType )
		{
			return _Ranked( eType ).IndexOf( kAccount ) + 1;
		}

		/// <summary>
		/// The account's character that a ranking shows: its highest level, the first of its slots
		/// on a tie; null for an account without characters.
		/// </summary>
		public static Character RankedCharacter( Account kAccount )
		{
			Character kBest = null;
			foreach( Character kCharacter in kAccount.Characters )
			{
				if( kBest == null || kCharacter.Level > kBest.Level )
					kBest = kCharacter;
			}
			return kBest;
		}

		private static RankingInfo _Row( Account kAccount, eRANK_TYPE eType )
		{
			RankingInfo kRow = new RankingInfo();
			Character kCharacter = RankedCharacter( kAccount );
			kRow.m_nAccountUnique = kAccount.AccountUnique;
			NetworkUtility.StringToChar( kAccount.NickName, kRow.m_szNickName );
			kRow.m_nTeamLevel = kAccount.TeamLevel;
			kRow.m_nCharJobCode = kCharacter.ClassID;
			kRow.m_nCharLevel = (byte)kCharacter.Level;
			NetworkUtility.StringToChar( kCharacter.NickName, kRow.m_szCharNickNmae );
			TryPoint( kAccount, eType, out kRow.m_nPoint );
			return kRow;
		}

		[DnRPC_Search( DnProtocol.eSubCommand_Search.RANKING_LIST )]
		private object OnRankingList( GameRequest kRequest, DnReqSearchRankingList kPacket )
		{
			DnResSearchRankingList kResponse = new DnResSearchRankingList();
			kResponse.m_nRankType = kPacket.m_nRankType;
			int nPoint;
			if( kRequest.Session == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( !TryPoint( kRequest.Session.Account, (eRANK_TYPE)kPacket.m_nRankType, out nPoint ) )
				kResponse.m_nResult = NO_RANKING;
			if( kResponse.m_nResult != 0 )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			eRANK_TYPE eType = (eRANK_TYPE)kPacket.m_nRankType;
			List<Account> listRanked = _Ranked( eType );
			int nMyPlace = listRanked.IndexOf( kAccount ) + 1;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nCurrentMyRank = nMyPlace;
			if( nMyPlace > 0 )
				kResponse.m_kMyInfos = _Row( kAccount, eType );

			// The rows from m_nBeginIdx to m_nEndIdx (places from 1); from 0, the page of its own place.
			int nBegin = kPacket.m_nBeginIdx;
			int nEnd = kPacket.m_nEndIdx;
			if( nBegin <= 0 )
			{
				nBegin = ( nMyPlace > 0 ? ( nMyPlace - 1 ) / RankingTask.RANKING_PAGE_SIZE : 0 ) * RankingTask.RANKING_PAGE_SIZE + 1;
				nEnd = nBegin + RankingTask.RANKING_PAGE_SIZE - 1;
			}
			List<RankingInfo> listRows = new List<RankingInfo>();
			for( int nPlace = nBegin; nPlace <= nEnd && nPlace <= listRanked.Count; ++nPlace )
				listRows.Add( _Row( listRanked[nPlace - 1], eType ) );
			kResponse.m_kInfos = listRows.ToArray();
			return kResponse;
		}
	}
}
