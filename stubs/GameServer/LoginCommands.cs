// Stand-in for the game server's Login commands over the web: the version check (AUTH), whether an
// ID exists (ACCOUNT_CHECK), a new account (CREATE_ACCOUNT) and its nickname (CREATE_NICKNAME),
// LOGIN, which opens a session and carries the account's state, LOGOUT, and the keep-alive
// (StillAlive). The result codes are those that LoginTask tells apart.
using System;

namespace GameServer
{
	public class LoginCommands
	{
		private const int NICKNAME_MIN_LENGTH = 2;
		private const int NICKNAME_MAX_LENGTH = 10;

		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public LoginCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		// The client's version against the one version the server accepts.
		[DnRPC_Login( DnProtocol.eSubCommand_Login.AUTH )]
		private object OnAuth( GameRequest kRequest, DnReqAuth kPacket )
		{
			DnResAuth kResponse = new DnResAuth();
			kResponse.m_nResult = ( kPacket.m_client_version == m_kSettings.AcceptedClientVersion ) ? ResultCode.SUCCESS : ResultCode.OLD_VERSION;
			return kResponse;
		}

		[DnRPC_Login( DnProtocol.eSubCommand_Login.ACCOUNT_CHECK )]
		private object OnAccountCheck( GameRequest kRequest, DnReqLoginAccountCheck kPacket )
		{
			string strID = NetworkUtility.CharToString( kPacket.m_szID );
			DnResLoginAccountCheck kResponse = new DnResLoginAccountCheck();
			kResponse.m_nResult = string.IsNullOrEmpty( strID ) ? ResultCode.BAD_REQUEST : ResultCode.SUCCESS;
			kResponse.m_bMake = kResponse.m_nResult == ResultCode.SUCCESS && m_kState.FindAccount( strID ) != null;
			return kResponse;
		}

		// A new account without a nickname; LOGIN asks for one (NO_NICKNAME) until it has one.
		[DnRPC_Login( DnProtocol.eSubCommand_Login.CREATE_ACCOUNT )]
		private object OnCreateAccount( GameRequest kRequest, DnReqLoginCreateAccount kPacket )
		{
			string strID = NetworkUtility.CharToString( kPacket.m_cID );
			string strPassword = NetworkUtility.CharToString( kPacket.m_cPW );

			DnResLoginCreateAccount kResponse = new DnResLoginCreateAccount();
			if( strID.Trim().Length == 0 || strPassword.Length == 0 )
			{
				kResponse.m_nResult = ResultCode.CREATE_FAILED;
				return kResponse;
			}

			Account kAccount = m_kState.CreateAccount( strID, strPassword );
			if( kAccount == null )
			{
				kResponse.m_nResult = ResultCode.ID_TAKEN;
				return kResponse;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nAccountID = kAccount.AccountUnique;
			NetworkUtility.StringToChar( kAccount.CountryCode, kResponse.m_cCountryCode );
			return kResponse;
		}

		// The account's nickname: 2 to 10 letters or digits, not another account's.
		[DnRPC_Login( DnProtocol.eSubCommand_Login.CREATE_NICKNAME )]
		private object OnCreateNickName( GameRequest kRequest, DnReqCreateNickName kPacket )
		{
			DnResCreateNickName kResponse = new DnResCreateNickName();
			string strID = NetworkUtility.CharToString( kPacket.m_cID );
			string strNickName = NetworkUtility.CharToString( kPacket.m_cNickName );

			Account kAccount = m_kState.FindAccount( kPacket.m_nAccountID );
			if( kAccount == null || ( strID.Length > 0 && false == string.Equals( strID, kAccount.ID, StringComparison.OrdinalIgnoreCase ) ) || kAccount.NickName.Length > 0 )
			{
				kResponse.m_nResult = ResultCode.CREATE_FAILED;
				return kResponse;
			}

			if( false == _IsNickNameForm( strNickName ) )
			{
				kResponse.m_nResult = ResultCode.NAME_FORM;
				return kResponse;
			}

			if( m_kState.FindAccountByNickName( strNickName ) != null )
			{
				kResponse.m_nResult = ResultCode.NAME_TAKEN;
				return kResponse;
			}

			kAccount.NickName = strNickName;
			foreach( Character kCharacter in kAccount.Characters )
			{
				if( kCharacter.NickName.Length == 0 )
					kCharacter.NickName = strNickName;
			}
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		[DnRPC_Login( DnProtocol.eSubCommand_Login.LOGIN )]
		private object OnLogin( GameRequest kRequest, DnReqLoginLogin kPacket )
		{
			if( kPacket.m_nGameVersion != m_kSettings.AcceptedClientVersion )
				return new DnResLoginLogin( ResultCode.OLD_VERSION );

			Account kAccount = m_kState.FindAccount( NetworkUtility.CharToString( kPacket.m_cID ) );
			if( kAccount == null )
				return new DnResLoginLogin( ResultCode.NO_ACCOUNT );

			if( kAccount.Password != NetworkUtility.CharToString( kPacket.m_cPW ) )
				return new DnResLoginLogin( ResultCode.WRONG_PASSWORD );

			if( kAccount.Suspended )
				return new DnResLoginLogin( ResultCode.SUSPENDED );

			if( kAccount.NickName.Length == 0 )
			{
				DnResLoginLogin kNoNick = new DnResLoginLogin( ResultCode.NO_NICKNAME );
				kNoNick.m_nAccountUnique = kAccount.AccountUnique;
				return kNoNick;
			}

			string strCountryCode = NetworkUtility.CharToString( kPacket.m_cCountryCode );
			if( strCountryCode.Length > 0 )
				kAccount.CountryCode = strCountryCode;

			Session kSession = m_kState.OpenSession( kAccount );
			return MakeLoginReply( kAccount, kSession );
		}

		// Ends the session of the key.
		[DnRPC_Login( DnProtocol.eSubCommand_Login.LOGOUT )]
		private object OnLogout( GameRequest kRequest )
		{
			DnResLoginLogout kResponse = new DnResLoginLogout();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			m_kState.CloseSession( kRequest.Session );
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		// The keep-alive: finding the session has marked it as used.
		[DnRPC_Login( DnProtocol.eSubCommand_Login.StillAlive )]
		private object OnStillAlive( GameRequest kRequest )
		{
			DnResPing kResponse = new DnResPing();
			kResponse.m_nResult = ( kRequest.Session != null ) ? ResultCode.SUCCESS : ResultCode.NO_SESSION;
			return kResponse;
		}

		/// <summary>
		/// The LOGIN reply of a new session: where the game server is, the key, the account's wealth,
		/// limits and characters by slot, and what the client sets up from it (counters, treasure
		/// boxes, the daily seeds). The daily things that have run out start again first.
		/// </summary>
		public DnResLoginLogin MakeLoginReply( Account kAccount, Session kSession )
		{
			int nNow = kSession.LoginTime;
			m_kState.RenewGacha( kAccount, nNow );
			m_kState.RenewItemStore( kAccount, nNow );
			m_kState.RenewWealthInfos( kAccount, nNow );
			MissionCommands.CountVisit( kAccount );
			if( nNow >= kAccount.PartyCostExemptionUpdateDate )
			{
				kAccount.PartyCostExemptionCnt = 0;
				kAccount.PartyCostExemptionUpdateDate = ServerState.NextDayStart( nNow );
			}
			if( nNow >= kAccount.FriendDeleteTime )
			{
				kAccount.FriendDeleteCount = 0;
				kAccount.FriendDeleteTime = ServerState.NextDayStart( nNow );
			}

			DnResLoginLogin kResponse = new DnResLoginLogin( ResultCode.SUCCESS );
			kResponse.m_nPhase = 0;
			kResponse.m_nServerLoginTime = nNow;
			kResponse.m_nGSPort = m_kState.GameServerPort;
			kResponse.m_szGSIP = NetworkUtility.StringToChar2( m_kSettings.GameServerIP, 0 );
			kResponse.m_nAccountUnique = kAccount.AccountUnique;
			NetworkUtility.StringToChar( kAccount.NickName, kResponse.m_szNickName );
			NetworkUtility.StringToChar( kAccount.CountryCode, kResponse.m_szCountryCode );
			kResponse.m_bytSessionKey = (byte[])kSession.Key.Clone();
			kResponse.m_nGOLevel = kAccount.GOLevel;

			kResponse.m_nCurrentCharacterUnique = kAccount.CurrentCharacter != null ? kAccount.CurrentCharacterUnique : 0;
			for( int i = 0; i < Account.SLOT_COUNT; ++i )
			{
				Character kCharacter = kAccount.Slots[i];
				if( kCharacter == null )
					continue;

				kResponse.m_nCharacterUnique[i] = kCharacter.CharacterUnique;
				kResponse.m_nCharacterClassID[i] = kCharacter.ClassID;
				NetworkUtility.StringToChar( kCharacter.NickName, kResponse.m_kCharNick[i].m_szCharNickName );
				kResponse.m_bIsLeader[i] = kCharacter.CharacterUnique == kResponse.m_nCurrentCharacterUnique;
				kResponse.m_nAvatarID[i] = kCharacter.AvatarID;
			}

			kResponse.m_nChargeCash = kAccount.ChargeCash;
			kResponse.m_nGameCash = kAccount.GameCash;
			kResponse.m_nGold = kAccount.Gold;
			kResponse.m_nMaxBaseInventory = kAccount.MaxBaseInventory;
			kResponse.m_nMaxClearRankInventory = kAccount.MaxClearRankInventory;
			kResponse.m_nMaxFriend = kAccount.MaxFriend;
			kResponse.m_nNoneReadPostCount = kAccount.UnreadMailCount;
			kResponse.m_nStar = kAccount.Star;
			kResponse.m_nGachaUpdateTime = kAccount.GachaUpdateTime;
			kResponse.m_nGachaRandomSeed = kAccount.GachaRandomSeed;
			kResponse.m_nFriendDeleteCount = kAccount.FriendDeleteCount;
			kResponse.m_nFriendDeleteTime = kAccount.FriendDeleteTime;
			kResponse.m_nItemStoreRandomSeed = kAccount.ItemStoreRandomSeed;
			kResponse.m_nItemStoreUpdateTime = kAccount.ItemStoreUpdateTime;
			kResponse.m_nVIPPoint = kAccount.VIPPoint;
			kResponse.m_nPartyCostExemptionCnt = kAccount.PartyCostExemptionCnt;
			kResponse.m_nPartyCostExemptionUpdateDate = kAccount.PartyCostExemptionUpdateDate;
			kResponse.m_nVipRewardItemFlag = kAccount.VipRewardItemFlag;
			kResponse.m_nVipGrade = kAccount.VipGrade;
			kResponse.m_nTagMatchCharacterIndex = (byte[])kAccount.TagMatchCharacterIndex.Clone();
			kResponse.m_nTeamLevel = kAccount.TeamLevel;
			kResponse.m_nTeamExp = kAccount.TeamExp;
			TimeCountCommands.Refill( kAccount, m_kSettings );
			kResponse.m_kTimeCounts = kAccount.TimeCounts.ToArray();
			kResponse.m_kWealthInfos = kAccount.WealthInfos.ToArray();
			kResponse.m_kTreasureBoxInfos = kAccount.TreasureBoxes.ToArray();
			kResponse.m_kMonthlyGoodsInfos = kAccount.MonthlyGoods.ToArray();
			kResponse.m_nDragonRoad_PresetID = kAccount.DragonRoadPresetID != 0 ? kAccount.DragonRoadPresetID : m_kSettings.OfferedDragonRoadPresetID;
			kResponse.m_nDragonRoad_Stage = kAccount.DragonRoadStage;
			kResponse.m_nPoint = kAccount.Point;
			kResponse.m_nContinueCount = kAccount.ContinueCount;
			kResponse.m_HeroCollectionFocus = kAccount.HeroCollectionFocus.ToArray();
			return kResponse;
		}

		private static bool _IsNickNameForm( string strNickName )
		{
			if( strNickName.Length < NICKNAME_MIN_LENGTH || strNickName.Length > NICKNAME_MAX_LENGTH )
				return false;

			foreach( char c in strNickName )
			{
				if( false == char.IsLetterOrDigit( c ) )
					return false;
			}
			return true;
		}
	}
}
