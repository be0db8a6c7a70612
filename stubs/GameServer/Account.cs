// Stand-in for an account as the game server keeps it: the ID and password it logs in with, its
// unique id and nickname, its characters by slot and the current one, its wealth, limits and team
// level, and the rest that the LOGIN reply and the commands after it carry (inventory, counters
// that refill with time, treasure boxes, the random item store, collections, post, followers, the
// village).
using System.Collections.Generic;

namespace GameServer
{
	public class Account
	{
		// The LOGIN reply has this many character slots (m_nCharacterUnique and the arrays beside it).
		public const int SLOT_COUNT = 5;
		// Slots of the random item store (DnResItemRandomItemStore.m_bBuys).
		public const int ITEM_STORE_SLOT_COUNT = 8;

		public long			AccountUnique;
		public string		ID;
		public string		Password;
		public string		NickName = string.Empty;		// empty until CREATE_NICKNAME
		public string		CountryCode = string.Empty;
		public bool			Suspended;
		public byte			GOLevel;
		public int			LastLoginTime;					// DnDate seconds, of its latest session

		// The characters by slot; null is an empty slot.
		public Character[]	Slots = new Character[SLOT_COUNT];
		public long			CurrentCharacterUnique;

		public long			Gold;
		public int			ChargeCash;
		public int			GameCash;
		public short		Star;
		public int			VIPPoint;
		public byte			VipGrade;
		public int			VipRewardItemFlag;
		public short		TeamLevel = 1;
		public short		TeamExp;
		public short		MaxBaseInventory;
		public short		MaxClearRankInventory;
		public short		MaxFriend;
		// The characters chosen for a tag match: slot numbers from 1, 0 for none.
		public byte[]		TagMatchCharacterIndex = new byte[3];

		public int			GachaRandomSeed;
		public int			GachaUpdateTime;				// DnDate seconds
		public int			ItemStoreRandomSeed;
		public int			ItemStoreUpdateTime;			// DnDate seconds: when a new offer is drawn
		public bool[]		ItemStoreBuys = new bool[ITEM_STORE_SLOT_COUNT];
		public byte			FriendDeleteCount;
		public int			FriendDeleteTime;				// DnDate seconds
		public byte			PartyCostExemptionCnt;			// used today
		public int			PartyCostExemptionUpdateDate;	// DnDate seconds: when it starts again
		public byte			AltarStage = 1;
		public short		AltarFindCount;
		public int			DragonRoadPresetID;
		public int			DragonRoadStage;
		public int			Point;
		public short		ContinueCount;

		public List<TimeCount>			TimeCounts = new List<TimeCount>();
		public List<DnWealthInfoNet>	WealthInfos = new List<DnWealthInfoNet>();
		public List<DnTreasureBoxNet>	TreasureBoxes = new List<DnTreasureBoxNet>();
		public List<DnMonthlyGoodsNet>	MonthlyGoods = new List<DnMonthlyGoodsNet>();
		public List<int>				HeroCollectionFocus = new List<int>();
		public List<DnItemNet>			Inventory = new List<DnItemNet>();
		public List<CollectionNet>		Collections = new List<CollectionNet>();
		public List<PostMail>			Mails = new List<PostMail>();
		// The accounts that have asked this one to be their friend (Social/FRIEND_REGISTRATION).
		public List<long>				Followers = new List<long>();
		// The dungeons cleared and the theme rewards taken (System/DUNGEON_CLEAR_INFO).
		public List<DungeonClearInfo>		DungeonClears = new List<DungeonClearInfo>();
		public List<DungeonThemeRewardInfo>	ThemeRewards = new List<DungeonThemeRewardInfo>();
		// Its village: structures, workers and their work (the Village commands).
		public Village					Village = new Village();
		// How far it has come in each mission (achievement) and whether the reward was taken; the
		// day's missions start again at DayAchievementExpire (DnDate seconds).
		public List<DnAchievementNet>	Achievements = new List<DnAchievementNet>();
		public int						DayAchievementExpire;
		// The days of the attendance calendar taken, one a day in order (EventTask).
		public List<DnAttendanceCheckInfo>	AttendanceChecks = new List<DnAttendanceCheckInfo>();
		// The store orders of the real-money purchases credited, so a receipt counts once.
		public List<string>				CashBuyOrders = new List<string>();

		// The characters in slot order, empty slots left out.
		public List<Character> Characters
		{
			get
			{
				List<Character> list = new List<Character>();
				foreach( Character kCharacter in Slots )
				{
					if( kCharacter != null )
						list.Add( kCharacter );
				}
				return list;
			}
		}

		public int CharacterCount
		{
			get { return Characters.Count; }
		}

		public Character CurrentCharacter
		{
			get { return FindCharacter( CurrentCharacterUnique ); }
		}

		public Character FindCharacter( long nCharacterUnique )
		{
			int nSlot = SlotOf( nCharacterUnique );
			return nSlot >= 0 ? Slots[nSlot] : null;
		}

		// The slot of the character, -1 when it is not the account's.
		public int SlotOf( long nCharacterUnique )
		{
			if( nCharacterUnique == 0 )
				return -1;

			for( int i = 0; i < Slots.Length; ++i )
			{
				if( Slots[i] != null && Slots[i].CharacterUnique == nCharacterUnique )
					return i;
			}
			return -1;
		}

		// The first empty slot, -1 when every slot is taken.
		public int FreeSlot()
		{
			return System.Array.IndexOf( Slots, null );
		}

		public int UnreadMailCount
		{
			get
			{
				int nCount = 0;
				foreach( PostMail kMail in Mails )
				{
					if( false == kMail.Read )
						++nCount;
				}
				return nCount;
			}
		}

		// The avatars (heroes) the account has unsealed, by avatar id, with their level.
		public Dictionary<int, int>		Avatars = new Dictionary<int, int>();
		// The dungeon made for the account's party (System/MAKE_DUNGEON, 0: none waits to be
		// entered) with its stage and the friends in its party, and the last one entered
		// (ENTER_DUNGEON), whose result the run sends.
		public int			MadeDungeonUnique;
		public int			MadeDungeonTableID;
		public List<long>	MadeDungeonFriends = new List<long>();
		public int			EnteredDungeonUnique;
		public int			EnteredDungeonTableID;
		// The account's friends (both sides list each other), the friends it has deleted
		// (DELETE_FRIEND_LIST), its profile picture (a JPEG, PROFILE_CHANGE), the friends that have
		// helped its gold tree since it was last reaped, and the accounts whose chat it blocks, each
		// until when (DnDate seconds).
		public List<long>				Friends = new List<long>();
		public List<long>				DeletedFriends = new List<long>();
		public byte[]					ProfilePicture = new byte[0];
		public List<long>				GoldTreeHelpers = new List<long>();
		public Dictionary<long, int>	ChatBlocks = new Dictionary<long, int>();
		// The last run's result (RunCommands): its dungeon, the reward boxes it held (the one taken
		// is in the bag) and which are taken, and whether the extra pick is used; and the tutorials
		// the account has finished (their dungeonset rows).
		public int				ResultDungeonUnique;
		public int				ResultDungeonTableID;
		public List<DnItemNet>	ResultBoxes = new List<DnItemNet>();
		public List<int>		ResultBoxesTaken = new List<int>();
		public bool				ResultExtraPicked;
		public List<int>		Tutorials = new List<int>();
		// The rival account of the last PvP match asked for (PvpCommands); the rivals the altar
		// found last (their character uniques) and the one chosen to fight (AltarCommands).
		public long						PvpRival;
		public List<long>				AltarRivals = new List<long>();
		public long						AltarRival;
		// The PvP record (PvpCommands): wins, losses and draws, and the log of the matches, the
		// newest first.
		public short					PvpWin, PvpLose, PvpDraw;
		public List<DnResCharPvpLog.PvpLog>	PvpLogs = new List<DnResCharPvpLog.PvpLog>();
		// The dragon road's stage started and not ended yet, and the last stage whose random
		// reward was given (their dragonroadstage rows; DragonRoadCommands).
		public int						DragonRoadPlaying;
		public int						DragonRoadRewarded;
	}
}
