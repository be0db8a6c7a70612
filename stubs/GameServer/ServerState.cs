// Stand-in for the game server's store, kept in memory: the accounts with their characters, items
// and villages, the login sessions by their 17-byte key, and the counters that hand out unique ids.
// Every method takes SyncRoot, so a test may call them while the server runs; the commands run
// under SyncRoot as a whole.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace GameServer
{
	public class ServerState
	{
		public const int DAY_SECONDS = 24 * 60 * 60;

		public readonly object SyncRoot = new object();

		private ServerSettings m_kSettings;
		private List<Account> m_listAccounts = new List<Account>();
		private Dictionary<string, Session> m_dicSessions = new Dictionary<string, Session>();
		private Random m_kRandom = new Random();

		private long m_nNextAccountUnique = 100001;
		private long m_nNextCharacterUnique = 500001;
		private long m_nNextItemSerial = 900001;
		// The client keeps a structure's unique as an int (DnStructureBase.Unique).
		private long m_nNextStructureUnique = 700001;
		private long m_nNextWorkerNpcUnique = 800001;

		public ServerState( ServerSettings kSettings )
		{
			m_kSettings = kSettings;
		}

		public ServerSettings Settings
		{
			get { return m_kSettings; }
		}

		// The port the game-server socket listens on, which the LOGIN reply names.
		public int GameServerPort { get; set; }

		// The protocol's time now, DnDate seconds.
		public static int Now
		{
			get { return DnDate.CurrentDiffSeconds(); }
		}

		// The start of the day after nNow (days begin at 00:00 UTC), when the daily counters start again.
		public static int NextDayStart( int nNow )
		{
			return ( nNow / DAY_SECONDS + 1 ) * DAY_SECONDS;
		}

		public int NextRandom()
		{
			lock( SyncRoot )
			{
				return m_kRandom.Next( 1, int.MaxValue );
			}
		}

		//================================================================================//
		//	Accounts																	  //
		//================================================================================//

		// A copy of the account list as it is now.
		public List<Account> Accounts
		{
			get
			{
				lock( SyncRoot )
				{
					return new List<Account>( m_listAccounts );
				}
			}
		}

		public Account FindAccount( string strID )
		{
			lock( SyncRoot )
			{
				return m_listAccounts.Find( a => string.Equals( a.ID, strID, StringComparison.OrdinalIgnoreCase ) );
			}
		}

		public Account FindAccount( long nAccountUnique )
		{
			lock( SyncRoot )
			{
				return m_listAccounts.Find( a => a.AccountUnique == nAccountUnique );
			}
		}

		public Account FindAccountByNickName( string strNickName )
		{
			lock( SyncRoot )
			{
				return m_listAccounts.Find( a => a.NickName.Length > 0 && string.Equals( a.NickName, strNickName, StringComparison.OrdinalIgnoreCase ) );
			}
		}

		/// <summary>
		/// A new account with the settings' starting values, or null when the ID is taken. Without a
		/// nickname, LOGIN answers NO_NICKNAME until CREATE_NICKNAME gives it one.
		/// </summary>
		public Account CreateAccount( string strID, string strPassword, string strNickName = null )
		{
			lock( SyncRoot )
			{
				if( FindAccount( strID ) != null )
					return null;

				int nNow = Now;
				Account kAccount = new Account();
				kAccount.AccountUnique = m_nNextAccountUnique++;
				kAccount.ID = strID;
				kAccount.Password = strPassword ?? string.Empty;
				kAccount.NickName = strNickName ?? string.Empty;
				kAccount.CountryCode = m_kSettings.CountryCode;
				kAccount.Gold = m_kSettings.StartGold;
				kAccount.ChargeCash = m_kSettings.StartChargeCash;
				kAccount.GameCash = m_kSettings.StartGameCash;
				kAccount.Star = m_kSettings.StartStar;
				kAccount.TeamLevel = m_kSettings.StartTeamLevel;
				kAccount.MaxBaseInventory = m_kSettings.MaxBaseInventory;
				kAccount.MaxClearRankInventory = m_kSettings.MaxClearRankInventory;
				kAccount.MaxFriend = m_kSettings.MaxFriend;
				kAccount.GOLevel = m_kSettings.GMAccountIDs.Exists( s => string.Equals( s, strID, StringComparison.OrdinalIgnoreCase ) ) ? (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER : (byte)0;
				kAccount.FriendDeleteTime = NextDayStart( nNow );
				kAccount.PartyCostExemptionUpdateDate = NextDayStart( nNow );

				foreach( KeyValuePair<eTIME_COUNT, short> kPair in m_kSettings.TimeCountMax )
				{
					TimeCount kCount = new TimeCount();
					kCount.m_nType = (byte)kPair.Key;
					kCount.m_nCurrentCount = kPair.Value;
					kCount.m_nMaxCount = kPair.Value;
					kCount.m_nUpdateSeconds = 0;
					kAccount.TimeCounts.Add( kCount );
				}

				RenewGacha( kAccount, nNow );
				RenewItemStore( kAccount, nNow );
				for( int i = 0; i < m_kSettings.StartItems.GetLength( 0 ); ++i )
					AddItem( kAccount, m_kSettings.StartItems[i, 0], (short)m_kSettings.StartItems[i, 1] );
				_BuildStartVillage( kAccount );

				m_listAccounts.Add( kAccount );
				return kAccount;
			}
		}

		// A new gacha seed once the old one's day is over.
		public void RenewGacha( Account kAccount, int nNow )
		{
			lock( SyncRoot )
			{
				if( nNow < kAccount.GachaUpdateTime )
					return;

				kAccount.GachaRandomSeed = NextRandom();
				kAccount.GachaUpdateTime = NextDayStart( nNow );
			}
		}

		// A new offer of the random item store, nothing of it bought, once the old one has run out.
		public void RenewItemStore( Account kAccount, int nNow )
		{
			lock( SyncRoot )
			{
				if( nNow < kAccount.ItemStoreUpdateTime )
					return;

				kAccount.ItemStoreRandomSeed = NextRandom();
				kAccount.ItemStoreUpdateTime = nNow + m_kSettings.ItemStoreRenewSeconds;
				kAccount.ItemStoreBuys = new bool[Account.ITEM_STORE_SLOT_COUNT];
			}
		}

		//================================================================================//
		//	Characters and items														  //
		//================================================================================//

		/// <summary>
		/// A new character in the account's first free slot, or null when every slot is taken. The
		/// first character of an account becomes its current one.
		/// </summary>
		public Character CreateCharacter( Account kAccount, byte nClassID, short nLevel = 1 )
		{
			lock( SyncRoot )
			{
				int nSlot = kAccount.FreeSlot();
				if( nSlot < 0 )
					return null;

				Character kCharacter = new Character();
				kCharacter.CharacterUnique = m_nNextCharacterUnique++;
				kCharacter.ClassID = nClassID;
				kCharacter.Level = nLevel;
				kCharacter.NickName = kAccount.NickName;
				kAccount.Slots[nSlot] = kCharacter;

				if( kAccount.CurrentCharacter == null )
					kAccount.CurrentCharacterUnique = kCharacter.CharacterUnique;
				return kCharacter;
			}
		}

		/// <summary>
		/// Takes the character out of its slot (and out of the tag match); when it was the current one,
		/// the first character left becomes current. False when it is not the account's.
		/// </summary>
		public bool DeleteCharacter( Account kAccount, long nCharacterUnique )
		{
			lock( SyncRoot )
			{
				int nSlot = kAccount.SlotOf( nCharacterUnique );
				if( nSlot < 0 )
					return false;

				kAccount.Slots[nSlot] = null;
				for( int i = 0; i < kAccount.TagMatchCharacterIndex.Length; ++i )
				{
					if( kAccount.TagMatchCharacterIndex[i] == nSlot + 1 )
						kAccount.TagMatchCharacterIndex[i] = 0;
				}

				if( kAccount.CurrentCharacterUnique == nCharacterUnique )
				{
					List<Character> listLeft = kAccount.Characters;
					kAccount.CurrentCharacterUnique = listLeft.Count > 0 ? listLeft[0].CharacterUnique : 0;
				}
				return true;
			}
		}

		// Any account's character, with the account it belongs to; null when there is none.
		public Character FindCharacter( long nCharacterUnique, out Account kOwner )
		{
			lock( SyncRoot )
			{
				foreach( Account kAccount in m_listAccounts )
				{
					Character kCharacter = kAccount.FindCharacter( nCharacterUnique );
					if( kCharacter != null )
					{
						kOwner = kAccount;
						return kCharacter;
					}
				}
				kOwner = null;
				return null;
			}
		}

		// nCount of the item come into the account's inventory: onto its stack of the item that has
		// room (the row's _MaxOverlapCount), else as a new item. The stack it lies in is returned.
		public DnItemNet AddItem( Account kAccount, int nItemID, short nCount = 1 )
		{
			lock( SyncRoot )
			{
				THitem kRow = GameTable.Get<THitem>( nItemID );
				DnItemNet kItem = kRow != null && kRow._MaxOverlapCount > 1 ? kAccount.Inventory.Find( i => i.ItemID == nItemID && i.Count + nCount <= kRow._MaxOverlapCount ) : null;
				if( kItem != null )
				{
					kItem.Count += nCount;
					return kItem;
				}
				kItem = NewItem( nItemID, nCount );
				kAccount.Inventory.Add( kItem );
				return kItem;
			}
		}

		// A new item with a serial id of its own, in no inventory.
		public DnItemNet NewItem( int nItemID, short nCount )
		{
			lock( SyncRoot )
			{
				DnItemNet kItem = new DnItemNet();
				kItem.SerialID = m_nNextItemSerial++;
				kItem.ItemID = nItemID;
				kItem.Count = nCount;
				kItem.Seed = NextRandom();
				return kItem;
			}
		}

		//================================================================================//
		//	Villages																	  //
		//================================================================================//

		// A new account's village is the settings' start village (FarmSettings). These put more in.

		/// <summary>
		/// A new structure of the account's village: nClassID a row of the "house" or the "nourish"
		/// table, at the level given (0: not built yet), without deco parts or paints.
		/// </summary>
		public DnResVillageStructureInfo.StructureNet AddStructure( Account kAccount, int nClassID, byte nLevel )
		{
			lock( SyncRoot )
			{
				DnResVillageStructureInfo.StructureNet kStructure = new DnResVillageStructureInfo.StructureNet();
				kStructure.m_nStructureUnique = m_nNextStructureUnique++;
				kStructure.m_nClassID = nClassID;
				kStructure.m_nLevel = nLevel;
				kAccount.Village.Structures.Add( kStructure );
				return kStructure;
			}
		}

		// A new worker NPC of the account's village: nClassID a row of the "npc" table.
		public WorkerNpcNet AddWorkerNpc( Account kAccount, int nClassID, WorkerNpcNet.eBORN_TYPE eBornType )
		{
			lock( SyncRoot )
			{
				WorkerNpcNet kWorker = new WorkerNpcNet();
				kWorker.m_nWorkerNpcUnique = m_nNextWorkerNpcUnique++;
				kWorker.m_nWorkerNpcClassID = nClassID;
				kWorker.m_nRandomSeed = NextRandom();
				kWorker.m_nBornType = (byte)eBornType;
				kAccount.Village.Workers.Add( kWorker );
				return kWorker;
			}
		}

		/// <summary>
		/// Sets a worker of the village growing an element ("farmelement" row) on a structure of the
		/// village until nEndTime (DnDate seconds). Null when either is not the village's, or either
		/// works already.
		/// </summary>
		public DnResVillageWorkStatus.WorkStatusNet StartWork( Account kAccount, long nWorkerNpcUnique, long nStructureUnique, int nElementID, int nEndTime )
		{
			lock( SyncRoot )
			{
				Village kVillage = kAccount.Village;
				if( kVillage.FindWorker( nWorkerNpcUnique ) == null || kVillage.FindStructure( nStructureUnique ) == null )
					return null;
				if( kVillage.FindWorkOfWorker( nWorkerNpcUnique ) != null || kVillage.FindWorkOnStructure( nStructureUnique ) != null )
					return null;

				DnResVillageWorkStatus.WorkStatusNet kWork = new DnResVillageWorkStatus.WorkStatusNet();
				kWork.m_nWorkerNpcUnique = nWorkerNpcUnique;
				kWork.m_nStructureUnique = nStructureUnique;
				kWork.m_nElementID = nElementID;
				kWork.m_nTime = nEndTime;
				kVillage.Works.Add( kWork );
				return kWork;
			}
		}

		//================================================================================//
		//	Sessions																	  //
		//================================================================================//

		/// <summary>
		/// A new session with a fresh random key; an older session of the account ends (and its socket
		/// is closed).
		/// </summary>
		public Session OpenSession( Account kAccount )
		{
			lock( SyncRoot )
			{
				Session kOld = FindSessionOf( kAccount );
				if( kOld != null )
					CloseSession( kOld );

				Session kSession = new Session();
				kSession.Key = new byte[Session.KEY_SIZE];
				do
				{
					RandomNumberGenerator.Fill( kSession.Key );
					kSession.KeyText = Convert.ToHexString( kSession.Key );
				}
				while( _IsZeroKey( kSession.Key ) || m_dicSessions.ContainsKey( kSession.KeyText ) );

				kSession.Account = kAccount;
				kSession.LoginTime = kAccount.LastLoginTime = Now;
				kSession.LastSeen = DateTime.UtcNow;
				m_dicSessions.Add( kSession.KeyText, kSession );
				return kSession;
			}
		}

		/// <summary>
		/// The live session with this key, marked as used now; null for an unknown key, a key of zeros
		/// (the client's key before LOGIN) or a session that has run out (which then ends).
		/// </summary>
		public Session FindSession( byte[] bytKey )
		{
			if( bytKey == null || bytKey.Length != Session.KEY_SIZE || _IsZeroKey( bytKey ) )
				return null;

			lock( SyncRoot )
			{
				Session kSession;
				if( false == m_dicSessions.TryGetValue( Convert.ToHexString( bytKey ), out kSession ) )
					return null;

				if( ( DateTime.UtcNow - kSession.LastSeen ).TotalSeconds > m_kSettings.SessionTimeoutSeconds )
				{
					CloseSession( kSession );
					return null;
				}

				kSession.LastSeen = DateTime.UtcNow;
				return kSession;
			}
		}

		public Session FindSessionOf( Account kAccount )
		{
			lock( SyncRoot )
			{
				foreach( Session kSession in m_dicSessions.Values )
				{
					if( kSession.Account == kAccount )
						return kSession;
				}
				return null;
			}
		}

		// Whether the account has a live session (it shows as connected to its friends).
		public bool IsOnline( Account kAccount )
		{
			lock( SyncRoot )
			{
				Session kSession = FindSessionOf( kAccount );
				return kSession != null && ( DateTime.UtcNow - kSession.LastSeen ).TotalSeconds <= m_kSettings.SessionTimeoutSeconds;
			}
		}

		// Ends the session: its key no longer works and its socket is closed.
		public void CloseSession( Session kSession )
		{
			lock( SyncRoot )
			{
				m_dicSessions.Remove( kSession.KeyText );
				SocketConnection kConnection = kSession.Connection;
				kSession.Connection = null;
				if( kConnection != null )
					kConnection.Close();
			}
		}

		public int SessionCount
		{
			get
			{
				lock( SyncRoot )
				{
					return m_dicSessions.Count;
				}
			}
		}

		private static bool _IsZeroKey( byte[] bytKey )
		{
			foreach( byte b in bytKey )
			{
				if( b != 0 )
					return false;
			}
			return true;
		}

		//================================================================================//
		//	Notices																		  //
		//================================================================================//

		// The lobby's text notices (GET /notice?type=text), numbered from 1 in the order they are
		// posted; the settings' notices are posted first.
		private List<HUD_LobbyUI_Left.TextNoticeInfo> m_listTextNotices;

		/// <summary>
		/// Posts a notice that shows from kStart to kEnd; its dates are written as the client reads
		/// them (DateTime.Parse, local time).
		/// </summary>
		public HUD_LobbyUI_Left.TextNoticeInfo AddTextNotice( string strTitle, string strContents, DateTime kStart, DateTime kEnd )
		{
			lock( SyncRoot )
			{
				List<HUD_LobbyUI_Left.TextNoticeInfo> listNotices = TextNotices;
				HUD_LobbyUI_Left.TextNoticeInfo kNotice = new HUD_LobbyUI_Left.TextNoticeInfo();
				kNotice.strNumber = ( listNotices.Count + 1 ).ToString();
				kNotice.strTitle = strTitle;
				kNotice.strContents = strContents;
				kNotice.strStartDate = kStart.ToString( "yyyy-MM-dd HH:mm" );
				kNotice.strEndDate = kEnd.ToString( "yyyy-MM-dd HH:mm" );
				listNotices.Add( kNotice );
				return kNotice;
			}
		}

		public List<HUD_LobbyUI_Left.TextNoticeInfo> TextNotices
		{
			get
			{
				lock( SyncRoot )
				{
					if( m_listTextNotices == null )
					{
						m_listTextNotices = new List<HUD_LobbyUI_Left.TextNoticeInfo>();
						foreach( string[] strNotice in m_kSettings.TextNotices )
							AddTextNotice( strNotice[0], strNotice[1], DateTime.Now, DateTime.Now.AddDays( m_kSettings.TextNoticeDays ) );
					}
					return m_listTextNotices;
				}
			}
		}
	
		//================================================================================//
		//	The start village and the exchange											  //
		//================================================================================//

		// A new account's village (the settings' FarmSettings): its structures and workers.
		private void _BuildStartVillage( Account kAccount )
		{
			foreach( KeyValuePair<int, byte> kPair in m_kSettings.Farm.StartStructures )
				AddStructure( kAccount, kPair.Key, kPair.Value );
			foreach( int nClassID in m_kSettings.Farm.StartWorkers )
				AddWorkerNpc( kAccount, nClassID, WorkerNpcNet.eBORN_TYPE.SYSTEM );
		}

		// The products on the exchange, every account's, and the id the next one gets.
		public List<ExchangeListing> ExchangeListings = new List<ExchangeListing>();
		public long NextProductID = 1;
		//================================================================================//
		//	Shop																		  //
		//================================================================================//

		/// <summary>
		/// The account's limits on buying each wealth with cash, one for each wealth of the money buy
		/// table: a day's buys start again (none made, the settings' number left) once its day is over.
		/// </summary>
		public void RenewWealthInfos( Account kAccount, int nNow )
		{
			lock( SyncRoot )
			{
				EtTable kTable = GameTable.Table( "moneybuy" );
				if( kTable == null )
					return;

				foreach( THmoneybuy kRow in kTable.GetItemList() )
				{
					DnWealthInfoNet kInfo = kAccount.WealthInfos.Find( w => w.m_nWealthType == kRow._BuyType );
					if( kInfo == null )
					{
						kInfo = new DnWealthInfoNet();
						kInfo.m_nWealthType = (byte)kRow._BuyType;
						kAccount.WealthInfos.Add( kInfo );
					}
					if( nNow < kInfo.m_nBuyLimitExpireDate )
						continue;

					kInfo.m_nRepeatCnt = 0;
					kInfo.m_nBuyLimitCnt = m_kSettings.WealthBuyLimit;
					kInfo.m_nBuyLimitExpireDate = NextDayStart( nNow );
				}
			}
		}

		//================================================================================//
		//	Post																		  //
		//================================================================================//

		private long m_nNextPostID = 1;

		// Puts the letter in the account's post box with a number of its own, sent now unless it
		// says when.
		public PostMail SendMail( Account kReceiver, PostMail kMail )
		{
			lock( SyncRoot )
			{
				kMail.PostID = m_nNextPostID++;
				if( kMail.SendTime == 0 )
					kMail.SendTime = Now;
				kReceiver.Mails.Add( kMail );
				return kMail;
			}
		}

		// Gives a number to each letter of the box that came without one.
		public void NumberMails( Account kAccount )
		{
			lock( SyncRoot )
			{
				foreach( PostMail kMail in kAccount.Mails )
				{
					if( kMail.PostID == 0 )
						kMail.PostID = m_nNextPostID++;
				}
			}
		}
	}
}
