// Stand-in for the game server's dungeon commands: making a dungeon for a stage and its party
// (System/MAKE_DUNGEON) and entering it, which takes the stage's keys, a raid's or nest's entry of
// the day, and the friends' fee (ENTER_DUNGEON); clearing a stage at once
// (DUNGEON_IMMEDIATE_CLEAR); a theme's star reward (DUNGEON_THEME_ITEM), which goes to the post
// box; the stage stars (Char/CHECK_STAR_COUNT); an item used as a run starts
// (Item/DUNGEON_USE_ITEM); and the friends the account follows, whom the party takes
// (Social/FRIEND_LIST). The stages, themes and items are the game's own tables, which the server
// reads as the client does. Each needs a session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class DungeonCommands
	{
		// The stand-in's own results.
		public const int NO_STAGE			= -700;		// no such stage, theme or reward
		public const int STAGE_CLOSED		= -701;		// the stage it waits for is not cleared, or the team is too low
		public const int NOT_ENOUGH_KEY		= -702;
		public const int NOT_ENOUGH_GOLD	= -703;
		public const int NOT_ENOUGH_STAR	= -704;		// the theme has fewer stars than the reward asks
		public const int ALREADY_TAKEN		= -705;
		public const int NOT_CLEARED		= -706;		// a sweep needs the stage cleared with every star
		public const int NO_CLEAR_LEFT		= -707;		// no sweep of the day left
		public const int NO_DUNGEON			= -708;		// not the dungeon made for the account
		public const int NOT_IN_PARTY		= -709;		// a member is neither the account's nor a friend's
		public const int NO_ITEM			= -710;
		public const int NO_ENTRY_LEFT		= -712;		// no entry of the day left to a raid or nest

		// The team experience a clear brings (a sweep's, and a run's, RunCommands).
		internal const short SWEEP_TEAM_EXP = 10;

		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public DungeonCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		internal static TimeCount Count( Account kAccount, eTIME_COUNT eType )
		{
			TimeCount kCount = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eType );
			if( kCount == null )
			{
				kCount = new TimeCount();
				kCount.m_nType = (byte)eType;
				kAccount.TimeCounts.Add( kCount );
			}
			return kCount;
		}

		private static DungeonClearInfo Clear( Account kAccount, int nDungeonTableID )
		{
			return kAccount.DungeonClears.Find( c => c.m_nDungeonTableID == nDungeonTableID );
		}

		// Whether the stage is open: the team's level is high enough and the stage it waits for is
		// cleared.
		private static bool CanEnter( Account kAccount, THdungeonset kStage )
		{
			if( kAccount.TeamLevel < kStage._TeamLevel )
				return false;
			if( kStage._EnterClearID <= 0 )
				return true;
			DungeonClearInfo kClear = Clear( kAccount, kStage._EnterClearID );
			return kClear != null && kClear.m_nClearRank > 0;
		}

		// The account's friends (SocialCommands keeps the list).
		private List<Account> Following( Account kAccount )
		{
			return m_kState.Accounts.FindAll( a => kAccount.Friends.Contains( a.AccountUnique ) );
		}

		[DnRPC_System( DnProtocol.eSubCommand_System.MAKE_DUNGEON )]
		private object OnMakeDungeon( GameRequest kRequest, DnReqSystemMakeDungeon kPacket )
		{
			DnResSystemMakeDungeon kResponse = new DnResSystemMakeDungeon();
			kResponse.m_nResult = _MakeDungeon( kRequest, kPacket, kResponse );
			return kResponse;
		}

		private int _MakeDungeon( GameRequest kRequest, DnReqSystemMakeDungeon kPacket, DnResSystemMakeDungeon kResponse )
		{
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;

			Account kAccount = kRequest.Session.Account;
			THdungeonset kStage = GameTable.Get<THdungeonset>( kPacket.m_nDungeonTableID );
			if( kStage == null )
				return NO_STAGE;
			if( !CanEnter( kAccount, kStage ) )
				return STAGE_CLOSED;

			// Each member is a character of the account, or the current character of a friend.
			List<Account> listFollowing = Following( kAccount );
			List<long> listFriends = new List<long>();
			foreach( DnReqSystemMakeDungeon.SimplPartyInfo kMember in kPacket.m_kInfo )
			{
				if( kMember.m_nAccountUnique == kAccount.AccountUnique )
				{
					if( kAccount.FindCharacter( kMember.m_nCharacterUnique ) == null )
						return NOT_IN_PARTY;
					continue;
				}

				Account kFriend = listFollowing.Find( a => a.AccountUnique == kMember.m_nAccountUnique );
				if( kFriend == null || kFriend.CurrentCharacterUnique != kMember.m_nCharacterUnique )
					return NOT_IN_PARTY;
				listFriends.Add( kFriend.AccountUnique );
			}

			kAccount.MadeDungeonUnique = m_kState.NextRandom();
			kAccount.MadeDungeonTableID = kStage.TableID;
			kAccount.MadeDungeonFriends = listFriends;
			kResponse.m_nDungeonUnique = kAccount.MadeDungeonUnique;
			kResponse.m_nRandomSeed = m_kState.NextRandom();
			return ResultCode.SUCCESS;
		}

		/// <summary>
		/// Entering the dungeon made for the account takes the stage's keys and, for each friend of
		/// the party, the fee of meeting one (a free meeting of the day, while the account has one).
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.ENTER_DUNGEON )]
		private object OnEnterDungeon( GameRequest kRequest, DnReqSystemEnterDungeon kPacket )
		{
			DnResSystemEnterDungeon kResponse = new DnResSystemEnterDungeon();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THdungeonset kStage = GameTable.Get<THdungeonset>( kPacket.m_nDungeonTableID );
			if( kStage == null || kAccount.MadeDungeonUnique == 0 || kAccount.MadeDungeonUnique != kPacket.m_nDungeonUnique || kAccount.MadeDungeonTableID != kStage.TableID )
			{
				kResponse.m_nResult = NO_DUNGEON;
				return kResponse;
			}

			TimeCount kKey = Count( kAccount, eTIME_COUNT.KEY );
			short nKeyCost = (short)( kPacket.m_bUseKey ? kStage._KeyCount : 0 );
			if( kKey.m_nCurrentCount < nKeyCost )
			{
				kResponse.m_nResult = NOT_ENOUGH_KEY;
				return kResponse;
			}
			// A raid or a nest also takes one of its entries of the day.
			TimeCount kEntry = kStage._DungeonType == (int)eDUNGEON_TYPE.RAID ? Count( kAccount, eTIME_COUNT.RAID ) : kStage._DungeonType == (int)eDUNGEON_TYPE.NEST ? Count( kAccount, eTIME_COUNT.NEST ) : null;
			if( kEntry != null && kEntry.m_nCurrentCount < 1 )
			{
				kResponse.m_nResult = NO_ENTRY_LEFT;
				return kResponse;
			}

			long nFee = 0;
			foreach( long nFriend in kAccount.MadeDungeonFriends )
			{
				if( kAccount.PartyCostExemptionCnt < DnVipSystem.GetPartyCostExemptionMaxCntSum( kAccount.VIPPoint ) )
					++kAccount.PartyCostExemptionCnt;
				else
					nFee += GameModifire.COST_EMPLOY_PARTY;
			}
			if( kAccount.Gold < nFee )
			{
				kResponse.m_nResult = NOT_ENOUGH_GOLD;
				return kResponse;
			}

			kKey.m_nCurrentCount -= nKeyCost;
			if( kEntry != null )
				--kEntry.m_nCurrentCount;
			TimeCountCommands.Refill( kAccount, m_kSettings );
			kAccount.Gold -= nFee;
			kResponse.m_bReEnter = kAccount.EnteredDungeonTableID == kStage.TableID;
			kAccount.EnteredDungeonUnique = kAccount.MadeDungeonUnique;
			kAccount.EnteredDungeonTableID = kStage.TableID;
			kAccount.MadeDungeonUnique = 0;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nDefaultKey = kKey.m_nCurrentCount;
			kResponse.m_nKeyUpdateSeconds = kKey.m_nUpdateSeconds;
			kResponse.m_bUseKey = kPacket.m_bUseKey;
			kResponse.m_nDungeonStartTime = ServerState.Now;
			kResponse.m_nTotalCostGold = nFee;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nPartyMembers = kAccount.MadeDungeonFriends.ToArray();
			kResponse.m_nPartyCostExemptionCnt = kAccount.PartyCostExemptionCnt;
			return kResponse;
		}

		/// <summary>
		/// Clears a stage cleared before with every star nCount times at once: each clear takes the
		/// stage's keys and a sweep of the day, and brings the gold of its monsters, team experience
		/// and the stage's sweep item (_SweepFixedDropID); the stage's fixed drop (_FixedDropID) comes
		/// once as a bonus, by the post box.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_IMMEDIATE_CLEAR )]
		private object OnDungeonImmediateClear( GameRequest kRequest, DnReqSystemDungeonImmediateClear kPacket )
		{
			DnResSystemDungeonImmediateClear kResponse = new DnResSystemDungeonImmediateClear();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THdungeonset kStage = GameTable.Get<THdungeonset>( kPacket.m_nDungeonTableID );
			DungeonClearInfo kClear = Clear( kAccount, kPacket.m_nDungeonTableID );
			TimeCount kKey = Count( kAccount, eTIME_COUNT.KEY );
			TimeCount kSweep = Count( kAccount, eTIME_COUNT.CLEAR_INSTANCE );
			int nCount = Math.Max( 1, (int)kPacket.m_nDungeonClearCnt );
			if( kStage == null )
				kResponse.m_nResult = NO_STAGE;
			else if( kClear == null || kClear.m_nClearRank < DungeonTask.MAX_CLEAR_RANK )
				kResponse.m_nResult = NOT_CLEARED;
			else if( kSweep.m_nCurrentCount < nCount )
				kResponse.m_nResult = NO_CLEAR_LEFT;
			else if( kKey.m_nCurrentCount < kStage._KeyCount * nCount )
				kResponse.m_nResult = NOT_ENOUGH_KEY;
			if( kResponse.m_nResult != 0 )
				return kResponse;

			THdungeonmonster kMonster = GameTable.Get<THdungeonmonster>( kStage.TableID );
			bool bSweepItem = kStage._SweepFixedDropID > 0 && GameTable.Get<THitem>( kStage._SweepFixedDropID ) != null;
			List<DnDungeonImmediateClearNet> listClears = new List<DnDungeonImmediateClearNet>();
			for( int i = 0; i < nCount; ++i )
			{
				DnDungeonImmediateClearNet kNet = new DnDungeonImmediateClearNet();
				kNet.m_nClearCnt = i + 1;
				kNet.m_nTeamExp = SWEEP_TEAM_EXP;
				kNet.m_nAddGold = kMonster != null ? m_kState.NextRandom() % ( kMonster._MaxGold - kMonster._MinGold + 1 ) + kMonster._MinGold : 0;
				if( bSweepItem )
					kNet.m_kResultItems = new DnItemNet[] { m_kState.AddItem( kAccount, kStage._SweepFixedDropID ) };
				kAccount.Gold += kNet.m_nAddGold;
				_AddTeamExp( kAccount, kNet.m_nTeamExp );
				listClears.Add( kNet );
			}
			kKey.m_nCurrentCount -= (short)( kStage._KeyCount * nCount );
			kSweep.m_nCurrentCount -= (short)nCount;

			if( kStage._FixedDropID > 0 && GameTable.Get<THitem>( kStage._FixedDropID ) != null )
			{
				PostMail kPost = _Post( kAccount, DnPost.ePOST_TYPE.DUNGEON_IMMEDIATE_CLEAR );
				kPost.IncludeType = (byte)DnPost.eINCLUDE_TYPE.ITEM;
				kPost.Item.SerialID = m_kState.NextRandom();
				kPost.Item.ItemID = kStage._FixedDropID;
				kPost.Item.Count = 1;
				kResponse.m_kBonusItems = new DnItemNet[] { kPost.Item };
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultKeyCnt = kKey.m_nCurrentCount;
			kResponse.m_nResultTeamExp = kAccount.TeamExp;
			kResponse.m_nResultTeamLevel = kAccount.TeamLevel;
			kResponse.m_nResultDungeonClearCnt = kSweep.m_nCurrentCount;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultStar = kAccount.Star;
			kResponse.m_nEliteDungeonClearCnt = kClear.m_nEliteDungeonClearCnt;
			kResponse.m_kDungeonImmediateClearNet = listClears.ToArray();
			return kResponse;
		}

		// Team experience; each level passed (the teamlevel table's _Experience) raises the team.
		internal static void _AddTeamExp( Account kAccount, short nExp )
		{
			kAccount.TeamExp += nExp;
			kAccount.TeamLevel = System.Math.Max( kAccount.TeamLevel, MissionCommands.TeamLevelOf( kAccount.TeamExp ) );
		}

		// A new letter of the system in the account's post box.
		private PostMail _Post( Account kAccount, DnPost.ePOST_TYPE eType )
		{
			PostMail kMail = new PostMail();
			kMail.Category = (byte)eType;
			kMail.PostType = (byte)eType;
			return m_kState.SendMail( kAccount, kMail );
		}

		/// <summary>
		/// Reward nRewardIndex (1 to 3) of the theme, once, when the theme's stages hold the stars it
		/// asks; it comes by the post box.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_THEME_ITEM )]
		private object OnDungeonThemeItem( GameRequest kRequest, DnReqSystemDungeonThemeItem kPacket )
		{
			DnResSystemDungeonThemeItem kResponse = new DnResSystemDungeonThemeItem();
			kResponse.m_nThemeID = kPacket.m_nThemeID;
			kResponse.m_nRewardIndex = kPacket.m_nRewardIndex;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THtheme kTheme = GameTable.Get<THtheme>( kPacket.m_nThemeID );
			int nIndex = kPacket.m_nRewardIndex;
			if( kTheme == null || nIndex < 1 || nIndex > 3 )
			{
				kResponse.m_nResult = NO_STAGE;
				return kResponse;
			}

			int[] arrStar = { kTheme._LimitedStarItem1, kTheme._LimitedStarItem2, kTheme._LimitedStarItem3 };
			int[] arrType = { kTheme._Item1Type, kTheme._Item2Type, kTheme._Item3Type };
			int[] arrItem = { kTheme._ThemeFixedItem1ID, kTheme._ThemeFixedItem2ID, kTheme._ThemeFixedItem3ID };
			int[] arrAmount = { kTheme._AmountItem1, kTheme._AmountItem2, kTheme._AmountItem3 };

			int nStars = 0;
			foreach( DungeonClearInfo kClear in kAccount.DungeonClears )
			{
				THdungeonset kStage = GameTable.Get<THdungeonset>( kClear.m_nDungeonTableID );
				if( kStage != null && kStage._Theme == kTheme.TableID )
					nStars += kClear.m_nClearRank;
			}

			DungeonThemeRewardInfo kTaken = kAccount.ThemeRewards.Find( r => r.m_nThemeID == kTheme.TableID );
			if( kTaken != null && kTaken.m_bReward[nIndex - 1] )
			{
				kResponse.m_nResult = ALREADY_TAKEN;
				return kResponse;
			}
			if( nStars < arrStar[nIndex - 1] )
			{
				kResponse.m_nResult = NOT_ENOUGH_STAR;
				return kResponse;
			}

			if( kTaken == null )
			{
				kTaken = new DungeonThemeRewardInfo();
				kTaken.m_nThemeID = (short)kTheme.TableID;
				kAccount.ThemeRewards.Add( kTaken );
			}
			kTaken.m_bReward[nIndex - 1] = true;

			PostMail kPost = _Post( kAccount, DnPost.ePOST_TYPE.THEME_REWARD );
			int nAmount = arrAmount[nIndex - 1];
			switch( (WealthType)arrType[nIndex - 1] )
			{
			case WealthType.Gold:	kPost.IncludeType = (byte)DnPost.eINCLUDE_TYPE.GOLD;	kPost.Gold = nAmount;			break;
			case WealthType.Cash:	kPost.IncludeType = (byte)DnPost.eINCLUDE_TYPE.CASH;	kPost.Cash = nAmount;			break;
			case WealthType.Key:	kPost.IncludeType = (byte)DnPost.eINCLUDE_TYPE.KEY;	kPost.Key = (short)nAmount;		break;
			case WealthType.Star:	kPost.IncludeType = (byte)DnPost.eINCLUDE_TYPE.STAR;	kPost.Star = (short)nAmount;		break;
			case WealthType.ITEM:
				kPost.IncludeType = (byte)DnPost.eINCLUDE_TYPE.ITEM;
				kPost.Item.SerialID = m_kState.NextRandom();
				kPost.Item.ItemID = arrItem[nIndex - 1];
				kPost.Item.Count = (short)nAmount;
				break;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		// The stage stars: the clear ranks of every stage cleared together.
		[DnRPC_Char( DnProtocol.eSubCommand_Char.CHECK_STAR_COUNT )]
		private object OnCheckStarCount( GameRequest kRequest, DnReqCharCheckStarCount kPacket )
		{
			DnResCharCheckStarCount kResponse = new DnResCharCheckStarCount();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			int nStars = 0;
			foreach( DungeonClearInfo kClear in kRequest.Session.Account.DungeonClears )
				nStars += kClear.m_nClearRank;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nStarCnt = (short)nStars;
			return kResponse;
		}

		// One of the item (an item of the "plant" kind) is used up for the run.
		[DnRPC_Item( DnProtocol.eSubCommand_Item.DUNGEON_USE_ITEM )]
		private object OnDungeonUseItem( GameRequest kRequest, DnReqItemDungeonUseItem kPacket )
		{
			DnResItemDungeonUseItem kResponse = new DnResItemDungeonUseItem();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			THitem kRow = GameTable.Get<THitem>( kPacket.m_nUseItemID );
			DnItemNet kItem = kAccount.Inventory.Find( i => i.ItemID == kPacket.m_nUseItemID && i.Count > 0 );
			if( kRow == null || kRow._ItemType != (int)DnItem.ItemType._Plant || kItem == null )
			{
				kResponse.m_nResult = NO_ITEM;
				return kResponse;
			}

			--kItem.Count;
			if( kItem.Count <= 0 )
				kAccount.Inventory.Remove( kItem );

			DnItemNetDelete kUsed = new DnItemNetDelete();
			kUsed.SerialID = kItem.SerialID;
			kUsed.Count = kItem.Count;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kUseItem = new DnItemNetDelete[] { kUsed };
			return kResponse;
		}
	}
}
