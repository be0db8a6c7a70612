// Stand-in for the game server's configuration: the ports it listens on, the one client version it
// accepts, the address it names for its game-server socket, the starting values and limits that a
// new account gets, and the IDs of the accounts that are made GMs. The defaults hold unless an environment variable or a command-line
// argument says otherwise (FromEnvironment).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class ServerSettings
	{
		public const int DEFAULT_HTTP_PORT = 8080;
		public const int DEFAULT_TCP_PORT = 8081;

		// The port of the web server (/default.aspx) and of the game-server socket; 0 takes a free one.
		public int HttpPort = DEFAULT_HTTP_PORT;
		public int TcpPort = DEFAULT_TCP_PORT;

		// The only client version that AUTH and LOGIN let in.
		public int AcceptedClientVersion = GameDefine.GetVersionCode();

		// The game-server address that the LOGIN reply names.
		public string GameServerIP = "127.0.0.1";

		// A web session that sends nothing for this long is over (the client's keep-alive comes every
		// 60 seconds); a socket that sends nothing for this long is closed.
		public int SessionTimeoutSeconds = 600;
		public int SocketTimeoutSeconds = 180;

		// What a new account starts with.
		public long StartGold = 10000;
		public int StartChargeCash = 0;
		public int StartGameCash = 0;
		public short StartStar = 0;
		public short StartTeamLevel = 1;
		public short MaxBaseInventory = 60;
		public short MaxClearRankInventory = 30;
		public short MaxFriend = 30;
		public string CountryCode = "KR";
		// The items (item table id, count) a new account finds in its bag: a sword, a helmet, dyes,
		// random boxes, the tokens that unseal an avatar and a worker contract.
		public int[,] StartItems = { { 40001, 1 }, { 40003, 1 }, { 40004, 2 }, { 40005, 2 }, { 40006, 5 }, { 80401, 1 } };

		// The counters that refill with time (eTIME_COUNT) and their maximum; a new account has them full.
		public Dictionary<eTIME_COUNT, short> TimeCountMax = new Dictionary<eTIME_COUNT, short>()
		{
			{ eTIME_COUNT.KEY,				10 },
			{ eTIME_COUNT.PVP,				5 },
			{ eTIME_COUNT.CLEAR_INSTANCE,	3 },
			{ eTIME_COUNT.ALTAR_DRAGON,		3 },
			{ eTIME_COUNT.TREASURE_BOX,		1 },
			{ eTIME_COUNT.RAID,				3 },
			{ eTIME_COUNT.NEST,				3 },
		};

		// The seconds after which a counter below its maximum gets a point back.
		public Dictionary<eTIME_COUNT, int> TimeCountRefillSeconds = new Dictionary<eTIME_COUNT, int>()
		{
			{ eTIME_COUNT.KEY,				300 },
			{ eTIME_COUNT.PVP,				600 },
			{ eTIME_COUNT.CLEAR_INSTANCE,	3600 },
			{ eTIME_COUNT.ALTAR_DRAGON,		3600 },
			{ eTIME_COUNT.TREASURE_BOX,		3600 },
			{ eTIME_COUNT.RAID,				3600 },
			{ eTIME_COUNT.NEST,				3600 },
		};

		// The character classes that may be created (DnActorState.ActorType: Warrior .. Sorceress).
		public byte MinCharacterClass = 1;
		public byte MaxCharacterClass = 4;

		// How long the random item store's offer lasts before a new one is drawn.
		public int ItemStoreRenewSeconds = 6 * 60 * 60;

		// Rows a page of the inventory and of the follower list.
		public int InventoryPageSize = 100;
		public int FriendPageSize = 10;

		// The lobby's text notices a new server has (title, contents), and how many days they show.
		public string[][] TextNotices = new string[][] { new string[] { "Welcome", "The village is open. Come and see what is new." } };
		public int TextNoticeDays = 30;
		// The attendance calendar: a day's reward (eAttendanceReward, the item, how many) and the VIP
		// grade (m_nRewardVip) that also gets its VIP reward. Once every day is taken it starts again.
		public List<DnAttendanceRewardInfo> AttendanceRewards = new List<DnAttendanceRewardInfo>()
		{
			new DnAttendanceRewardInfo { m_nDay = 1, m_nRewardType = (byte)eAttendanceReward.GOLD, nRewardValue = 1000 },
			new DnAttendanceRewardInfo { m_nDay = 2, m_nRewardType = (byte)eAttendanceReward.KEY, nRewardValue = 2 },
			new DnAttendanceRewardInfo { m_nDay = 3, m_nRewardType = (byte)eAttendanceReward.CASH, nRewardValue = 10, m_nRewardVip = 1, m_nVipRewardType = (byte)eAttendanceReward.CASH, m_nVipRewarValue = 10 },
			new DnAttendanceRewardInfo { m_nDay = 4, m_nRewardType = (byte)eAttendanceReward.HEART, nRewardValue = 1 },
			new DnAttendanceRewardInfo { m_nDay = 5, m_nRewardType = (byte)eAttendanceReward.GOLD, nRewardValue = 5000 },
		};

		// How many times a day each wealth can be bought with cash (System/WEALTH_EXCHANGE_2).
		public byte WealthBuyLimit = 10;

		// The dragon road (its stages' _PresetID) that the LOGIN reply names to an account on none; the
		// account begins it with its first stage.
		public int OfferedDragonRoadPresetID = 130300;

		/// <summary>
		/// The defaults, then the environment (GAME_SERVER_PORT, GAME_TCP_PORT, GAME_CLIENT_VERSION,
		/// GAME_GM_IDS, GAME_START_CASH, GAME_UPGRADE_SEED), then the arguments: --http-port N, --tcp-port N,
		/// --client-version N, --gm ID (also as --name=N).
		/// </summary>
		public static ServerSettings FromEnvironment( string[] args )
		{
			ServerSettings kSettings = new ServerSettings();
			kSettings.HttpPort = _ParseInt( Environment.GetEnvironmentVariable( "GAME_SERVER_PORT" ), kSettings.HttpPort, "GAME_SERVER_PORT" );
			kSettings.TcpPort = _ParseInt( Environment.GetEnvironmentVariable( "GAME_TCP_PORT" ), kSettings.TcpPort, "GAME_TCP_PORT" );
			kSettings.AcceptedClientVersion = _ParseInt( Environment.GetEnvironmentVariable( "GAME_CLIENT_VERSION" ), kSettings.AcceptedClientVersion, "GAME_CLIENT_VERSION" );
			kSettings.GMAccountIDs.AddRange( ( Environment.GetEnvironmentVariable( "GAME_GM_IDS" ) ?? string.Empty ).Split( new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries ) );
			// The dragon stones a new account is given (earned cash), for a run that buys with them.
			kSettings.StartGameCash = _ParseInt( Environment.GetEnvironmentVariable( "GAME_START_CASH" ), kSettings.StartGameCash, "GAME_START_CASH" );

			kSettings.UpgradeRollSeed = _ParseInt( Environment.GetEnvironmentVariable( "GAME_UPGRADE_SEED" ), kSettings.UpgradeRollSeed, "GAME_UPGRADE_SEED" );

			if( args == null )
				return kSettings;

			for( int i = 0; i < args.Length; ++i )
			{
				string strArg = args[i];
				string strName = strArg;
				string strValue = null;
				int nEqual = strName.IndexOf( '=' );
				if( nEqual >= 0 )
				{
					strValue = strName.Substring( nEqual + 1 );
					strName = strName.Substring( 0, nEqual );
				}
				else if( i + 1 < args.Length )
				{
					strValue = args[++i];
				}

				switch( strName )
				{
				case "--http-port":
					kSettings.HttpPort = _ParseInt( strValue, kSettings.HttpPort, strName );
					break;
				case "--tcp-port":
					kSettings.TcpPort = _ParseInt( strValue, kSettings.TcpPort, strName );
					break;
				case "--client-version":
					kSettings.AcceptedClientVersion = _ParseInt( strValue, kSettings.AcceptedClientVersion, strName );
					break;
				case "--gm":
					kSettings.GMAccountIDs.Add( strValue );
					break;
				default:
					throw new ArgumentException( string.Format( "unknown argument {0} (known: --http-port N, --tcp-port N, --client-version N, --gm ID)", strArg ) );
				}
			}
			return kSettings;
		}

		private static int _ParseInt( string strValue, int nDefault, string strName )
		{
			if( string.IsNullOrEmpty( strValue ) )
				return nDefault;

			int nValue;
			if( false == int.TryParse( strValue, out nValue ) )
				throw new ArgumentException( string.Format( "{0}: not a number: {1}", strName, strValue ) );
			return nValue;
		}

		// The IDs of the accounts that are made GMs (GO level GM_COMMANDER) when they are created.
		public List<string> GMAccountIDs = new List<string>();
		// The villages: what a new one holds, what grows and what the decorations cost.
		public FarmSettings Farm = new FarmSettings();

		// The gold tree of a village: the friends it takes (the "goldmushroom" row's _SlotCount), the
		// gold its owner reaps (_OwnReward) and each helper's share (_OtherReward).
		public int GoldTreeSlotCount = 2;
		public long GoldTreeOwnReward = 3000;
		public long GoldTreeOtherReward = 500;

		// The largest profile picture kept.
		public int MaxProfilePictureBytes = 24000;

		// The chat channels (1 to this; a player starts in 1) and how many players one holds.
		public int ChatChannelCount = 10;
		public int ChatChannelCapacity = 100;

		// The rolls of the item upgrade commands (enchant, craft): a roll is the next of
		// new Random(seed).Next(10000) against a table's rate in ten-thousandths, from the first again
		// whenever the seed is set to another value; 0 rolls by the clock (GAME_UPGRADE_SEED).
		public int UpgradeRollSeed = 0;
		// The gold of opening a rune slot of a character.
		public long RuneSlotOpenGold = 3000;
	}
}
