// Stand-in for the game server's commands of a dungeon run: its result (System/DUNGEON_RESULT, with
// the raid and nest entries left), the extra pick of its reward boxes (DUNGEON_RESULT_ITEM), the
// revival of its fallen party (DUNGEON_REVIVE), and the tutorials an account has finished
// (Login/TUTORIAL, TUTORIAL_ADD).
// The rewards come from the stage's rows, which the server reads as the client does: the monsters a
// run may defeat are those of the stage's troops (dungeonmonster, monsterparty), each worth the
// experience and gold of the stage's highest monster level (monsterlevel); a clear ranks the stage
// with the missions met, brings the rank rewards not had before (dungeonclearrankresult), a
// clear's team experience, and one of the stage's reward boxes (_PickingReward*, drawn by their
// rates; each box a randombox row), another for the stage's _PickingAgain_Cash. Each needs a
// session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class RunCommands
	{
		// The stand-in's own results.
		public const int NOT_ENOUGH_CASH	= -750;
		public const int NOT_IN_RUN			= -751;		// no run of the account waits for this

		private ServerState m_kState;

		public RunCommands( ServerState kState )
		{
			m_kState = kState;
		}

		// The monsters of the stage's troops.
		private static List<int> StageMonsters( THdungeonmonster kMonster )
		{
			List<int> list = new List<int>();
			if( kMonster == null )
				return list;
			foreach( int nParty in new int[] { kMonster._MonPartyType1, kMonster._MonPartyType2, kMonster._MonPartyType3, kMonster._MonPartyType4, kMonster._MonPartyType5, kMonster._FixedMonPartyType1, kMonster._FixedMonPartyType2, kMonster._FixedMonPartyType3, kMonster._FixedMonPartyType4, kMonster._FixedMonPartyType5 } )
			{
				THmonsterparty kParty = GameTable.Get<THmonsterparty>( nParty );
				if( kParty != null )
					list.AddRange( new int[] { kParty._MonID1, kParty._MonID2, kParty._MonID3, kParty._MonID4, kParty._MonID5 } );
			}
			return list;
		}

		// The level that a character of the class reaches with the experience: the class's block of
		// "playerlevel" rows (the blocks in class order, each from level 1).
		internal static short LevelOf( int nClassID, int nExp )
		{
			List<THplayerlevel> listRow = GameTable.FindAll<THplayerlevel>( r => true );
			listRow.Sort( ( a, b ) => a.TableID.CompareTo( b.TableID ) );
			int nBlock = 0;
			short nLevel = 1;
			foreach( THplayerlevel kRow in listRow )
			{
				if( kRow._Level == 1 )
					++nBlock;
				if( nBlock == nClassID && nExp >= kRow._Experience )
					nLevel = (short)Math.Max( nLevel, kRow._Level );
			}
			return nLevel;
		}

		// Pays nCash dragon stones, those the game gave first.
		private static bool PayCash( Account kAccount, int nCash )
		{
			if( kAccount.ChargeCash + kAccount.GameCash < nCash )
				return false;
			int nFromGame = Math.Min( kAccount.GameCash, nCash );
			kAccount.GameCash -= nFromGame;
			kAccount.ChargeCash -= nCash - nFromGame;
			return true;
		}

		// A box drawn by the weights among those not taken; -1 when none is left.
		private int DrawBox( THdungeonset kStage, Account kAccount )
		{
			int[] arrRate = { kStage._PickingReward1_Rate, kStage._PickingReward2_Rate, kStage._PickingReward3_Rate };
			int nTotal = 0;
			for( int i = 0; i < kAccount.ResultBoxes.Count; ++i )
			{
				if( !kAccount.ResultBoxesTaken.Contains( i ) )
					nTotal += Math.Max( arrRate[i], 1 );
			}
			if( nTotal == 0 )
				return -1;
			int nPick = m_kState.NextRandom() % nTotal;
			for( int i = 0; i < kAccount.ResultBoxes.Count; ++i )
			{
				if( kAccount.ResultBoxesTaken.Contains( i ) )
					continue;
				nPick -= Math.Max( arrRate[i], 1 );
				if( nPick < 0 )
					return i;
			}
			return -1;
		}

		// A row of a reward box's randombox rows, drawn by _GetRate; null when it has none.
		internal static THrandombox DrawBoxRow( ServerState kState, int nBoxID )
		{
			List<THrandombox> listRow = GameTable.FindAll<THrandombox>( r => r._RandomBoxID == nBoxID && r._ItemID > 0 );
			if( listRow.Count == 0 )
				return null;
			int nTotal = 0;
			foreach( THrandombox kRow in listRow )
				nTotal += Math.Max( kRow._GetRate, 1 );
			int nPick = kState.NextRandom() % nTotal;
			foreach( THrandombox kRow in listRow )
			{
				nPick -= Math.Max( kRow._GetRate, 1 );
				if( nPick < 0 )
					return kRow;
			}
			return listRow[listRow.Count - 1];
		}

		// The item of a reward box (DrawBoxRow), not yet in the bag.
		private DnItemNet MakeBoxItem( int nBoxID )
		{
			THrandombox kGot = DrawBoxRow( m_kState, nBoxID );
			if( kGot == null )
				return null;
			short nCount = (short)( kGot._MinCount + m_kState.NextRandom() % ( Math.Max( kGot._MaxCount - kGot._MinCount, 0 ) + 1 ) );
			return m_kState.NewItem( kGot._ItemID, Math.Max( nCount, (short)1 ) );
		}

		/// <summary>
		/// The result of the run the account entered: the gold and experience it took (no more than
		/// the monsters it defeated give), and for a clear the stage's rank, rank rewards, team
		/// experience and reward box.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_RESULT )]
		private object OnDungeonResult( GameRequest kRequest, DnReqSystemDungeonResult kPacket )
		{
			DnResSystemDungeonResult kResponse = new DnResSystemDungeonResult( _DungeonResult( kRequest, kPacket ) );
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			Account kAccount = kRequest.Session.Account;
			Character kCharacter = kAccount.FindCharacter( kPacket.m_nCharacterUnique );
			TimeCount kKey = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY );
			kResponse.m_nDungeonResult = kPacket.m_nDungeonResult;
			kResponse.m_nClearSeconds = kPacket.m_nDungeonResult == 0 ? 0 : -1;
			kResponse.m_nResultKey = kKey != null ? kKey.m_nCurrentCount : (short)0;
			kResponse.m_nResultRaidDungeonEnterRemnantCnt = DungeonCommands.Count( kAccount, eTIME_COUNT.RAID ).m_nCurrentCount;
			kResponse.m_nResultNestDungeonEnterRemnantCnt = DungeonCommands.Count( kAccount, eTIME_COUNT.NEST ).m_nCurrentCount;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultGameGold = kAccount.Gold;
			kResponse.m_nTeamLevel = kAccount.TeamLevel;
			kResponse.m_nTeamExp = kAccount.TeamExp;
			DungeonClearInfo kClear = kAccount.DungeonClears.Find( c => c.m_nDungeonTableID == kAccount.ResultDungeonTableID );
			kResponse.m_nEliteDungeonClearCnt = kClear != null ? kClear.m_nEliteDungeonClearCnt : (short)0;
			kResponse.m_kClearRewardItems = kAccount.ResultBoxes.ToArray();
			kResponse.m_nSelectRewardIndex = (byte)( kAccount.ResultBoxesTaken.Count > 0 ? kAccount.ResultBoxesTaken[0] + 1 : 0 );
			DungeonResultCharInfo kInfo = new DungeonResultCharInfo();
			kInfo.m_nCharacterUnique = kCharacter.CharacterUnique;
			kInfo.m_nCharacterExp = kCharacter.Exp;
			kInfo.m_nCharacterLevel = (byte)kCharacter.Level;
			kResponse.m_kCharInfo = new DungeonResultCharInfo[] { kInfo };
			return kResponse;
		}

		private int _DungeonResult( GameRequest kRequest, DnReqSystemDungeonResult kPacket )
		{
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;

			Account kAccount = kRequest.Session.Account;
			THdungeonset kStage = GameTable.Get<THdungeonset>( kAccount.EnteredDungeonTableID );
			if( kStage == null || kAccount.EnteredDungeonUnique == 0 || kAccount.EnteredDungeonUnique != kPacket.m_nDungeonUnique )
				return (int)DnResSystemDungeonResult.eERROR.INVALID_DUNGEON;
			Character kCharacter = kAccount.FindCharacter( kPacket.m_nCharacterUnique );
			if( kCharacter == null )
				return (int)DnResSystemDungeonResult.eERROR.NOT_PARTY_MEMBER;
			if( kPacket.m_nClearGrade > DungeonTask.MAX_CLEAR_RANK )
				return (int)DnResSystemDungeonResult.eERROR.INVALID_CLEAR_RANK;

			// What the monsters defeated give at most.
			THdungeonmonster kMonster = GameTable.Get<THdungeonmonster>( kStage.TableID );
			THmonsterlevel kLevel = kMonster != null ? GameTable.Get<THmonsterlevel>( kMonster._MonLvlMax ) : null;
			List<int> listMonster = StageMonsters( kMonster );
			long nMaxGold = 0;
			int nMaxExp = 0;
			foreach( MonsterKillInfoID kKill in kPacket.m_kMonsterKillID )
			{
				THmonster kRow = GameTable.Get<THmonster>( kKill.m_nMonsterID );
				if( kRow == null || !listMonster.Contains( kKill.m_nMonsterID ) || kKill.m_nKillCount < 0 )
					return (int)DnResSystemDungeonResult.eERROR.INVALID_MONSTER_KILL;
				if( kLevel != null && kRow._GoldYN != 0 )
					nMaxGold += kLevel._GoldDrop * kKill.m_nKillCount;
				if( kLevel != null && kRow._BattleEXPYN != 0 )
					nMaxExp += kLevel._Experience * kKill.m_nKillCount;
			}
			if( kPacket.m_nTakeGold < 0 || kPacket.m_nTakeGold > nMaxGold )
				return (int)DnResSystemDungeonResult.eERROR.INVALID_TAKE_GOLD;
			if( kPacket.m_nTakeEXP < 0 || kPacket.m_nTakeEXP > nMaxExp )
				return (int)DnResSystemDungeonResult.eERROR.INVALID_TAKE_EXP;

			kAccount.EnteredDungeonUnique = 0;
			kAccount.ResultDungeonUnique = kPacket.m_nDungeonUnique;
			kAccount.ResultDungeonTableID = kStage.TableID;
			kAccount.ResultBoxes.Clear();
			kAccount.ResultBoxesTaken.Clear();
			kAccount.ResultExtraPicked = false;

			kAccount.Gold += kPacket.m_nTakeGold;
			kCharacter.Exp += kPacket.m_nTakeEXP;
			kCharacter.Level = Math.Max( kCharacter.Level, LevelOf( kCharacter.ClassID, kCharacter.Exp ) );

			// The monster book counts the monsters defeated, that the next login shows.
			foreach( MonsterKillInfoID kKill in kPacket.m_kMonsterKillID )
			{
				THmonsterbook kBook = GameTable.Find<THmonsterbook>( r => r._MonsterID == kKill.m_nMonsterID );
				if( kBook == null )
					continue;
				CollectionNet kEntry = kAccount.Collections.Find( c => c.m_nMonsterID == kKill.m_nMonsterID );
				if( kEntry == null )
				{
					kEntry = new CollectionNet();
					kEntry.m_nMonsterID = kKill.m_nMonsterID;
					kEntry.m_nCollectionID = (short)kBook.TableID;
					kAccount.Collections.Add( kEntry );
				}
				kEntry.m_nCount += kKill.m_nKillCount;
			}
			if( kPacket.m_nDungeonResult != 0 )
				return ResultCode.SUCCESS;

			// A clear: the stage's rank (one star at least), and the rewards of the ranks new to it.
			DungeonClearInfo kClear = kAccount.DungeonClears.Find( c => c.m_nDungeonTableID == kStage.TableID );
			if( kClear == null )
			{
				kClear = new DungeonClearInfo();
				kClear.m_nDungeonTableID = kStage.TableID;
				kAccount.DungeonClears.Add( kClear );
			}
			byte nRank = (byte)Math.Max( (int)kPacket.m_nClearGrade, 1 );
			foreach( THdungeonclearrankresult kRow in GameTable.FindAll<THdungeonclearrankresult>( r => r._DungeonStorey == kStage.TableID && r._RankCount > kClear.m_nClearRank && r._RankCount <= nRank ) )
			{
				kAccount.Gold += kRow._ResultGold;
				kAccount.GameCash += kRow._ResultCash;
				kAccount.Star += (short)kRow._ResultStar;
				TimeCount kKey = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY );
				if( kKey != null )
					kKey.m_nCurrentCount += (short)kRow._Key;
			}
			kClear.m_nClearRank = Math.Max( kClear.m_nClearRank, nRank );
			DungeonCommands._AddTeamExp( kAccount, DungeonCommands.SWEEP_TEAM_EXP );

			// The reward boxes: one is the player's now.
			foreach( int nBoxID in new int[] { kStage._PickingReward1_RandomBoxID, kStage._PickingReward2_RandomBoxID, kStage._PickingReward3_RandomBoxID } )
			{
				DnItemNet kItem = nBoxID > 0 ? MakeBoxItem( nBoxID ) : null;
				if( kItem != null )
					kAccount.ResultBoxes.Add( kItem );
			}
			int nBox = DrawBox( kStage, kAccount );
			if( nBox >= 0 )
			{
				kAccount.ResultBoxesTaken.Add( nBox );
				kAccount.Inventory.Add( kAccount.ResultBoxes[nBox] );
			}
			return ResultCode.SUCCESS;
		}

		/// <summary>
		/// One more of the last result's boxes, once, for the stage's _PickingAgain_Cash.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_RESULT_ITEM )]
		private object OnDungeonResultItem( GameRequest kRequest, DnReqSystemDungeonResultItem kPacket )
		{
			DnResSystemDungeonResultItem kResponse = new DnResSystemDungeonResultItem();
			kResponse.m_nResult = ResultCode.SUCCESS;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THdungeonset kStage = GameTable.Get<THdungeonset>( kAccount.ResultDungeonTableID );
			if( kStage == null || kAccount.ResultDungeonUnique == 0 || kAccount.ResultDungeonUnique != kPacket.m_nDungeonUnique || kAccount.ResultBoxesTaken.Count == 0 )
				kResponse.m_nResult = NOT_IN_RUN;
			else if( kAccount.ResultExtraPicked )
				kResponse.m_nResult = ResultCode.ALREADY_TAKEN;
			else if( !PayCash( kAccount, kStage._PickingAgain_Cash ) )
				kResponse.m_nResult = NOT_ENOUGH_CASH;
			if( kResponse.m_nResult != ResultCode.SUCCESS )
				return kResponse;

			kAccount.ResultExtraPicked = true;
			int nBox = DrawBox( kStage, kAccount );
			if( nBox >= 0 )
			{
				kAccount.ResultBoxesTaken.Add( nBox );
				kAccount.Inventory.Add( kAccount.ResultBoxes[nBox] );
			}
			kResponse.m_nSelectRewardIndex = (byte)( nBox + 1 );
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			return kResponse;
		}

		/// <summary>
		/// The party of the account's run stands up again, for GameModifire.COST_DUNGEON_REVIVE.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_REVIVE )]
		private object OnDungeonRevive( GameRequest kRequest, DnReqSystemDungeonRevive kPacket )
		{
			DnResSystemDungeonRevive kResponse = new DnResSystemDungeonRevive();
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_IsAllRevive = kPacket.m_IsAllRevive;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			int nCharge = kAccount.ChargeCash;
			int nGame = kAccount.GameCash;
			if( kAccount.EnteredDungeonUnique == 0 )
				kResponse.m_nResult = NOT_IN_RUN;
			else if( !PayCash( kAccount, GameModifire.COST_DUNGEON_REVIVE ) )
				kResponse.m_nResult = NOT_ENOUGH_CASH;
			kResponse.m_nCostChargeCash = nCharge - kAccount.ChargeCash;
			kResponse.m_nCostGameCash = nGame - kAccount.GameCash;
			return kResponse;
		}

		// The tutorials the account has finished.
		[DnRPC_Login( DnProtocol.eSubCommand_Login.TUTORIAL )]
		private object OnTutorial( GameRequest kRequest )
		{
			DnResLoginTutorial kResponse = new DnResLoginTutorial();
			kResponse.m_nResult = kRequest.Session != null ? ResultCode.SUCCESS : ResultCode.NO_SESSION;
			if( kRequest.Session != null )
				kResponse.m_nTutorials = kRequest.Session.Account.Tutorials.ToArray();
			return kResponse;
		}

		// A tutorial (its dungeonset row, of the tutorial kind) is finished; it is not shown again.
		[DnRPC_Login( DnProtocol.eSubCommand_Login.TUTORIAL_ADD )]
		private object OnTutorialAdd( GameRequest kRequest, DnReqLoginTutorialAdd kPacket )
		{
			DnResLoginTutorialAdd kResponse = new DnResLoginTutorialAdd();
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nTableID = kPacket.m_nTableID;
			THdungeonset kTutorial = GameTable.Get<THdungeonset>( kPacket.m_nTableID );
			if( kRequest.Session == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( kTutorial == null || kTutorial._DungeonType != (int)eDUNGEON_TYPE.TUTORIAL )
				kResponse.m_nResult = DungeonCommands.NO_STAGE;
			else if( !kRequest.Session.Account.Tutorials.Contains( kPacket.m_nTableID ) )
				kRequest.Session.Account.Tutorials.Add( kPacket.m_nTableID );
			return kResponse;
		}
	}
}
