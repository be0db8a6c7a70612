// Stand-in for the game server's commands of the altar of the dragon: entering with a party
// (Char/ALTAR_ENTER), which takes an altar ticket and the gold of the party's places (the
// "altarcharacter" table's _Gold of places 1 to the party's size); taking the altar back to its first
// stage (ALTAR_RESET_STAGE); the search for rivals (ALTAR_AUTO_MATCH), which costs gold for the
// first SEARCH_GOLD_COUNT searches and cash after, as AltarOfDragonTask tells the player; and the
// rival chosen to fight (ALTAR_SELECT_CHAR), one of those the last search found; and the end of that
// fight (ALTAR_RESULT) at the account's stage: a win takes the altar to its next stage (up to the
// last of the "altarstage" table) and gives one of the stage's picking reward boxes, drawn by their
// rates (each box a randombox row), and the beaten rival is not to be chosen again. The stage and
// the searches made are the account's (ALTAR_INFO answers them, CharCommands). Each needs a session.
//
// A search finds up to MAX_RIVAL characters of other accounts, the account's nearest in team level
// first (ties: the older account), each account's character that a ranking shows
// (PvpCommands.RankedCharacter); each search after the first starts further down that list, so a
// new search shows new rivals while there are more.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class AltarCommands
	{
		// The stand-in's own results.
		public const int BAD_PARTY			= -820;		// a party of 2 to 5, no more than the account's characters
		public const int NO_TICKET			= -821;
		public const int NOT_ENOUGH_GOLD	= -822;
		public const int NOT_ENOUGH_CASH	= -823;
		public const int FIRST_STAGE		= -824;		// the altar is at its first stage already
		public const int NO_RIVAL			= -825;		// no other account has characters
		public const int NOT_A_RIVAL		= -826;		// not a character the last search found
		public const int WRONG_STAGE		= -827;		// not the account's stage of the altar

		// As AltarOfDragonTask's REFIND_GOLD_COUNT, REFIND_GOLD_COST and REFIND_CASH_COST.
		public const int SEARCH_GOLD_COUNT	= 3;
		public const int SEARCH_GOLD_COST	= 1000;
		public const int SEARCH_CASH_COST	= 10;
		public const int MAX_RIVAL			= AltarOfDragonTask.MAX_MEMBER;

		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public AltarCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_ENTER )]
		private object OnAltarEnter( GameRequest kRequest, DnReqCharAltarEnter kPacket )
		{
			DnResCharAltarEnter kResponse = new DnResCharAltarEnter();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			TimeCountCommands.Refill( kAccount, m_kSettings );
			TimeCount kTicket = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.ALTAR_DRAGON );
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultTicketCount = kTicket != null ? kTicket.m_nCurrentCount : (short)0;
			kResponse.m_nUpdateTicketTime = kTicket != null ? kTicket.m_nUpdateSeconds : 0;

			int nCount = kPacket.m_nSelectCharacterCount;
			if( nCount < 2 || nCount > AltarOfDragonTask.MAX_MEMBER || nCount > kAccount.CharacterCount )
			{
				kResponse.m_nResult = BAD_PARTY;
				return kResponse;
			}
			if( kTicket == null || kTicket.m_nCurrentCount <= 0 )
			{
				kResponse.m_nResult = NO_TICKET;
				return kResponse;
			}
			long nGold = 0;
			for( int nSlot = 1; nSlot <= nCount; ++nSlot )
			{
				THaltarcharacter kPlace = GameTable.Get<THaltarcharacter>( nSlot );
				if( kPlace != null )
					nGold += kPlace._Gold;
			}
			if( kAccount.Gold < nGold )
			{
				kResponse.m_nResult = NOT_ENOUGH_GOLD;
				return kResponse;
			}

			kAccount.Gold -= nGold;
			--kTicket.m_nCurrentCount;
			TimeCountCommands.Refill( kAccount, m_kSettings );
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nUseGold = nGold;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultTicketCount = kTicket.m_nCurrentCount;
			kResponse.m_nUpdateTicketTime = kTicket.m_nUpdateSeconds;
			return kResponse;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_RESET_STAGE )]
		private object OnAltarResetStage( GameRequest kRequest )
		{
			DnResCharAltarResetStage kResponse = new DnResCharAltarResetStage();
			if( kRequest.Session == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( kRequest.Session.Account.AltarStage <= 1 )
				kResponse.m_nResult = FIRST_STAGE;
			else
			{
				kRequest.Session.Account.AltarStage = 1;
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			return kResponse;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_AUTO_MATCH )]
		private object OnAltarAutoMatch( GameRequest kRequest, DnReqCharAltarAutoMatch kPacket )
		{
			DnResCharAltarAutoMatch kResponse = new DnResCharAltarAutoMatch();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nFindCount = kAccount.AltarFindCount;

			List<Account> listOthers = m_kState.Accounts.FindAll( a => a != kAccount && a.CharacterCount > 0 );
			if( listOthers.Count == 0 )
			{
				kResponse.m_nResult = NO_RIVAL;
				return kResponse;
			}

			bool bGold = kAccount.AltarFindCount < SEARCH_GOLD_COUNT;
			if( bGold && kAccount.Gold < SEARCH_GOLD_COST )
			{
				kResponse.m_nResult = NOT_ENOUGH_GOLD;
				return kResponse;
			}
			if( !bGold && kAccount.ChargeCash + kAccount.GameCash < SEARCH_CASH_COST )
			{
				kResponse.m_nResult = NOT_ENOUGH_CASH;
				return kResponse;
			}

			if( bGold )
			{
				kAccount.Gold -= SEARCH_GOLD_COST;
				kResponse.m_nUseGold = SEARCH_GOLD_COST;
			}
			else
			{
				int nFromGame = Math.Min( kAccount.GameCash, SEARCH_CASH_COST );
				kAccount.GameCash -= nFromGame;
				kAccount.ChargeCash -= SEARCH_CASH_COST - nFromGame;
			}

			// The nearest in team level first; each search starts MAX_RIVAL further down the list.
			listOthers.Sort( ( a, b ) =>
			{
				int nA = Math.Abs( a.TeamLevel - kAccount.TeamLevel ), nB = Math.Abs( b.TeamLevel - kAccount.TeamLevel );
				return nA != nB ? nA.CompareTo( nB ) : a.AccountUnique.CompareTo( b.AccountUnique );
			} );
			int nStart = kAccount.AltarFindCount * MAX_RIVAL;
			if( nStart >= listOthers.Count )
				nStart = 0;

			List<AltarInfo> listRivals = new List<AltarInfo>();
			kAccount.AltarRivals.Clear();
			kAccount.AltarRival = 0;
			for( int i = nStart; i < listOthers.Count && listRivals.Count < MAX_RIVAL; ++i )
			{
				Account kOther = listOthers[i];
				Character kCharacter = PvpCommands.RankedCharacter( kOther );
				AltarInfo kInfo = new AltarInfo();
				kInfo.m_nAccountUnique = kOther.AccountUnique;
				NetworkUtility.StringToChar( kOther.NickName, kInfo.m_szNickName );
				kInfo.m_kActorBaseNet = CharCommands.MakeActorBaseNet( kOther, kCharacter );
				listRivals.Add( kInfo );
				kAccount.AltarRivals.Add( kCharacter.CharacterUnique );
			}

			++kAccount.AltarFindCount;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nFindCount = kAccount.AltarFindCount;
			kResponse.m_arAltarInfo = listRivals.ToArray();
			return kResponse;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_SELECT_CHAR )]
		private object OnAltarSelectChar( GameRequest kRequest, DnReqCharAltarSelectChar kPacket )
		{
			DnResCharAltarSelectChar kResponse = new DnResCharAltarSelectChar();
			kResponse.m_nAccountUnique = kPacket.m_nAccountUnique;
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Account kOwner;
			Character kCharacter = m_kState.FindCharacter( kPacket.m_nCharacterUnique, out kOwner );
			if( kCharacter == null || kOwner.AccountUnique != kPacket.m_nAccountUnique || !kAccount.AltarRivals.Contains( kCharacter.CharacterUnique ) )
			{
				kResponse.m_nResult = NOT_A_RIVAL;
				return kResponse;
			}

			kAccount.AltarRival = kCharacter.CharacterUnique;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nClass = kCharacter.ClassID;
			kResponse.m_nLevel = (byte)kCharacter.Level;
			return kResponse;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_RESULT )]
		private object OnAltarResult( GameRequest kRequest, DnReqCharAltarResult kPacket )
		{
			DnResCharAltarResult kResponse = new DnResCharAltarResult();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Account kOwner;
			Character kRival = m_kState.FindCharacter( kAccount.AltarRival, out kOwner );
			if( kRival == null || kOwner.AccountUnique != kPacket.m_nAccountUnique )
				kResponse.m_nResult = NOT_A_RIVAL;
			else if( kPacket.m_nCurrentStage != kAccount.AltarStage )
				kResponse.m_nResult = WRONG_STAGE;
			else
			{
				kResponse.m_nResult = ResultCode.SUCCESS;
				kAccount.AltarRival = 0;
				if( kPacket.m_nAltarResult == (byte)ePVP_RESULT.WIN )
				{
					kAccount.AltarRivals.Remove( kRival.CharacterUnique );
					THaltarstage kStage = GameTable.FindAll<THaltarstage>( r => r._Stage == kAccount.AltarStage ).Find( r => true );
					int nLast = 0;
					foreach( THaltarstage kRow in GameTable.FindAll<THaltarstage>( r => true ) )
						nLast = Math.Max( nLast, kRow._Stage );
					if( kAccount.AltarStage < nLast )
						++kAccount.AltarStage;
					DnItemNet kItem = kStage == null ? null : DragonRoadCommands.DrawReward( m_kState, kAccount,
						new int[] { kStage._PickingReward1_RandomBoxID, kStage._PickingReward2_RandomBoxID, kStage._PickingReward3_RandomBoxID },
						new int[] { kStage._PickingReward1_Rate, kStage._PickingReward2_Rate, kStage._PickingReward3_Rate } );
					if( kItem != null )
						kResponse.m_kItems = new DnItemNet[] { kItem };
				}
			}

			TimeCount kKey = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY );
			kResponse.m_nCurrentStage = kAccount.AltarStage;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultStar = kAccount.Star;
			kResponse.m_nResultKey = kKey != null ? kKey.m_nCurrentCount : 0;
			return kResponse;
		}
	}
}
