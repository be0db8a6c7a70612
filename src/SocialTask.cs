using System.Collections.Generic;

/// <summary>
/// The task of friends and the other social features: the lists of accounts the server sends
/// (friends, those who asked to be friends, recommendations, search results, deleted friends, the
/// action log), each account known once by its unique (AccountInfo), friend requests and removals,
/// the profile picture and the village's gold tree. A request names an EtMessenger event that is
/// broadcast when its reply has been taken in.
/// </summary>
public class SocialTask : Task<SocialTask>, IDnNetMsg, IDnNetMsgWorker
{
	/// <summary>
	/// Which list of accounts: the player's friends (Following), those who asked to be friends
	/// (Follower), recommendations, search results, deleted friends and the action log.
	/// </summary>
	public enum SocialType
	{
		None,
		Following,
		Follower,
		Recommend,
		Search,
		DeleteFriend,
		Actionlog,
	}

	/// <summary>
	/// The player's relation to an account: none, a friend request sent, or friends.
	/// </summary>
	public enum eSocialState
	{
		None,
		Request,
		Friend,
	}

	/// <summary>
	/// One character of an account.
	/// </summary>
	public class CharacterInfo
	{
		public long characterUniqueID;
		public byte classID;
		public int level;
		public int firstSkillID;
	}

	/// <summary>
	/// An account of another player as the social lists show it.
	/// </summary>
	public class AccountInfo
	{
		public long accountUniqueID;
		public string nickName = string.Empty;
		public SocialType type = SocialType.None;
		public eSocialState socialState = eSocialState.None;

		// The account's current (representative) character.
		public string charNick = string.Empty;
		public byte characterClass;
		public int charLv;
		public int battlePoint;

		// DnDate seconds: when the account last connected, and until when it cannot join a party again.
		public int connectedTime;
		public int partyTime;

		// The account's characters, once known (completeCharInfo, requestCharInfoWait), and which of
		// them is the current one.
		public List<CharacterInfo> listCharInfo = new List<CharacterInfo>();
		public int currentCharacterIndex = -1;
		public bool completeCharInfo;
		public bool requestCharInfoWait;

		// How the account is connected, as the lists last told (SocialInfoNet.m_nState).
		internal eSOCIAL_STATE connectState = eSOCIAL_STATE.NONE;
	}

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public int MAX_FRIEND_COUNT;
	// How many friends may still be deleted, and when that count was last reset (DnDate seconds).
	public byte FRIEND_DELETE_COUNT;
	public int FRIEND_DELETE_TIME;

	/// <summary>
	/// The accounts that helped the gold tree of the village shown (GOLD_TREE_INFO).
	/// </summary>
	public List<long> m_lstGoldTree = new List<long>();
	private int m_nGoldTreeVillageLevel = 0;

	private Dictionary<long, AccountInfo> m_dicAccount = new Dictionary<long, AccountInfo>();
	private Dictionary<SocialType, List<AccountInfo>> m_dicList = new Dictionary<SocialType, List<AccountInfo>>();
	private Dictionary<SocialType, int> m_dicTotalCount = new Dictionary<SocialType, int>();
	private Dictionary<SocialType, int> m_dicRequestWait = new Dictionary<SocialType, int>();
	private Dictionary<SocialType, Queue<string>> m_dicListCallback = new Dictionary<SocialType, Queue<string>>();
	private Dictionary<SocialType, int> m_dicNextPage = new Dictionary<SocialType, int>();
	private Dictionary<SocialType, Callback> m_dicKCallback = new Dictionary<SocialType, Callback>();

	// The events of the requests under way that are not lists, in the order they were sent.
	private Queue<string> m_queAddCallback = new Queue<string>();
	private Queue<string> m_queRemoveCallback = new Queue<string>();
	private Queue<string> m_queRemoveFollowerCallback = new Queue<string>();
	private Queue<string> m_queProfileCallback = new Queue<string>();

	// Accounts the player sent a friend request to, and accounts whose nickname is asked for.
	private HashSet<long> m_setRequested = new HashSet<long>();
	private HashSet<long> m_setNickNameWait = new HashSet<long>();

	public SocialTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		m_dicAccount.Clear();
		m_dicList.Clear();
		m_dicTotalCount.Clear();
		m_dicRequestWait.Clear();
		m_dicListCallback.Clear();
		m_dicNextPage.Clear();
		m_dicKCallback.Clear();
		m_queAddCallback.Clear();
		m_queRemoveCallback.Clear();
		m_queRemoveFollowerCallback.Clear();
		m_queProfileCallback.Clear();
		m_setRequested.Clear();
		m_setNickNameWait.Clear();
		m_lstGoldTree.Clear();
		m_nGoldTreeVillageLevel = 0;
	}

	// ---------------------------------------------------------------------------------------
	// Accounts and lists

	/// <summary>
	/// The account of that unique as the task knows it, or null.
	/// </summary>
	public AccountInfo GetAccountInfo( long nAccountUnique )
	{
		AccountInfo info;
		m_dicAccount.TryGetValue( nAccountUnique, out info );
		return info;
	}

	/// <summary>
	/// Makes the account known by its nickname (a party member's, a post's sender); an account
	/// known already takes the nickname.
	/// </summary>
	public AccountInfo AddAccountInfo( long nAccountUnique, string strNickName )
	{
		AccountInfo info = _GetOrAddAccount( nAccountUnique );
		if( !string.IsNullOrEmpty( strNickName ) )
			info.nickName = strNickName;
		return info;
	}

	/// <summary>
	/// The account one of whose characters has that unique, or null.
	/// </summary>
	public AccountInfo FindAccountInfoFromCharacterUnique( long nCharacterUnique )
	{
		foreach( AccountInfo info in m_dicAccount.Values )
		{
			for( int i = 0; i < info.listCharInfo.Count; ++i )
			{
				if( info.listCharInfo[i].characterUniqueID == nCharacterUnique )
					return info;
			}
		}
		return null;
	}

	/// <summary>
	/// The accounts of the list, those connected as eState says (ALL for every one), in the order
	/// the server sent them.
	/// </summary>
	public List<AccountInfo> GetSocialList( SocialType eType, eSOCIAL_STATE eState = eSOCIAL_STATE.ALL )
	{
		List<AccountInfo> result = new List<AccountInfo>();
		List<AccountInfo> list;
		if( !m_dicList.TryGetValue( eType, out list ) )
			return result;

		for( int i = 0; i < list.Count; ++i )
		{
			if( eState == eSOCIAL_STATE.ALL || list[i].connectState == eState )
				result.Add( list[i] );
		}
		return result;
	}

	/// <summary>
	/// How many accounts of the list the task holds (GetSocialList's count).
	/// </summary>
	public int GetCurrentCount( SocialType eType, eSOCIAL_STATE eState = eSOCIAL_STATE.ALL )
	{
		return GetSocialList( eType, eState ).Count;
	}

	/// <summary>
	/// How many accounts the server has in the list, of which the task may hold a part (pages).
	/// </summary>
	public int GetTotalCount( SocialType eType )
	{
		int nCount;
		if( m_dicTotalCount.TryGetValue( eType, out nCount ) )
			return nCount;
		return GetCurrentCount( eType );
	}

	/// <summary>
	/// How many accounts the list can hold: the friend cap for friends, else as many as there are.
	/// </summary>
	public int GetMaxSlotCount( SocialType eType )
	{
		if( eType == SocialType.Following )
			return MAX_FRIEND_COUNT;
		return GetTotalCount( eType );
	}

	/// <summary>
	/// Forgets the list (its accounts stay known).
	/// </summary>
	public void ClearAccountInfo( SocialType eType )
	{
		m_dicList.Remove( eType );
		m_dicTotalCount.Remove( eType );
		m_dicNextPage.Remove( eType );
	}

	/// <summary>
	/// Whether the account is one of the player's friends.
	/// </summary>
	public bool IsMyFreind( long nAccountUnique )
	{
		List<AccountInfo> list;
		if( !m_dicList.TryGetValue( SocialType.Following, out list ) )
			return false;

		for( int i = 0; i < list.Count; ++i )
		{
			if( list[i].accountUniqueID == nAccountUnique )
				return true;
		}
		return false;
	}

	/// <summary>
	/// Whether a request of the list is still under way (a newer one was sent after the reply
	/// that is being taken in).
	/// </summary>
	public bool IsRequestWait( SocialType eType )
	{
		int nCount;
		return m_dicRequestWait.TryGetValue( eType, out nCount ) && nCount > 0;
	}

	/// <summary>
	/// Whether the account was connected when a list last told of it.
	/// </summary>
	internal bool IsConnected( long nAccountUnique )
	{
		AccountInfo info = GetAccountInfo( nAccountUnique );
		return info != null && info.connectState != eSOCIAL_STATE.NONE;
	}

	// ---------------------------------------------------------------------------------------
	// Requests

	/// <summary>
	/// Asks the server for a list; strCallback (an EtMessenger event, none for null) is
	/// broadcast once the reply is taken in. A search looks for strSearchName. bFirstPage starts
	/// the list over; otherwise the next page is asked for and added to what the list holds.
	/// kCallback, where given, is called with the event.
	/// </summary>
	public void RequestSocialList( SocialType eType, string strCallback, string strSearchName = null, bool bFirstPage = true, Callback kCallback = null )
	{
		int nPage = 1;
		if( !bFirstPage && !m_dicNextPage.TryGetValue( eType, out nPage ) )
			nPage = 1;
		if( bFirstPage )
			m_dicNextPage[eType] = 1;

		PmNetworkManager net = Singleton<PmNetworkManager>.Instance;
		switch( eType )
		{
		case SocialType.Following:
			{
				DnReqSocialFriendList req = new DnReqSocialFriendList();
				req.m_nRequestPage = nPage;
				net.SendWebPacketSocial( DnProtocol.eSubCommand_Social.FRIEND_LIST, req );
			}
			break;
		case SocialType.Follower:
			{
				DnReqSocialFollowerList req = new DnReqSocialFollowerList();
				req.m_nRequestPage = nPage;
				net.SendWebPacketSocial( DnProtocol.eSubCommand_Social.FRIEND_REGISTRATION, req );
			}
			break;
		case SocialType.Recommend:
			net.SendWebPacketSocial( DnProtocol.eSubCommand_Social.FRIEND_RECOMMEND_LIST );
			break;
		case SocialType.Search:
			{
				DnReqSocialSearchFriend req = new DnReqSocialSearchFriend( strSearchName ?? string.Empty );
				req.m_nRequestPage = nPage;
				net.SendWebPacketSocial( DnProtocol.eSubCommand_Social.SEARCH_FRIEND, req );
			}
			break;
		case SocialType.DeleteFriend:
			{
				DnReqSocialDeleteFriendList req = new DnReqSocialDeleteFriendList();
				req.m_nRequestPage = nPage;
				net.SendWebPacketSocial( DnProtocol.eSubCommand_Social.DELETE_FRIEND_LIST, req );
			}
			break;
		case SocialType.Actionlog:
			net.SendWebPacketSocial( DnProtocol.eSubCommand_Social.ACTION_LOG );
			break;
		default:
			return;
		}

		int nWait;
		m_dicRequestWait.TryGetValue( eType, out nWait );
		m_dicRequestWait[eType] = nWait + 1;
		_ListCallbacks( eType ).Enqueue( strCallback );
		if( kCallback != null )
			m_dicKCallback[eType] = kCallback;
	}

	/// <summary>
	/// Asks for an account's nickname (GetAccountInfo has it once the reply is in); an account
	/// asked for already is not asked again until the reply comes.
	/// </summary>
	public void RequestAccountInfo( long nAccountUnique )
	{
		if( nAccountUnique <= 0 || !m_setNickNameWait.Add( nAccountUnique ) )
			return;

		DnReqSocialGetNickName req = new DnReqSocialGetNickName();
		req.m_nRequestAccountUnique = nAccountUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSocial( DnProtocol.eSubCommand_Social.GET_NICKNAME, req );
	}

	/// <summary>
	/// Asks the account to be a friend (or accepts its request); strCallback is broadcast on
	/// success.
	/// </summary>
	public void RequestAddFriend( long nAccountUnique, string strCallback )
	{
		DnReqSocialFriendAdd req = new DnReqSocialFriendAdd();
		req.m_nAddAccountUnique = nAccountUnique;
		m_queAddCallback.Enqueue( strCallback );
		Singleton<PmNetworkManager>.Instance.SendWebPacketSocial( DnProtocol.eSubCommand_Social.FRIEND_ADD, req );
	}

	/// <summary>
	/// Ends the friendship; the server counts it against the deletes left (FRIEND_DELETE_COUNT).
	/// </summary>
	public void RequestRemoveFriend( long nAccountUnique, string strCallback )
	{
		DnReqSocialFriendRemove req = new DnReqSocialFriendRemove();
		req.m_nRemoveAccountUnique = nAccountUnique;
		m_queRemoveCallback.Enqueue( strCallback );
		Singleton<PmNetworkManager>.Instance.SendWebPacketSocial( DnProtocol.eSubCommand_Social.FRIEND_REMOVE, req );
	}

	/// <summary>
	/// Turns down the friend request of the account.
	/// </summary>
	public void RequestRemoveFollower( long nAccountUnique, string strCallback )
	{
		DnReqSocialFriendRequestRemove req = new DnReqSocialFriendRequestRemove();
		req.m_nFriendAccountID = nAccountUnique;
		m_queRemoveFollowerCallback.Enqueue( strCallback );
		Singleton<PmNetworkManager>.Instance.SendWebPacketSocial( DnProtocol.eSubCommand_Social.FRIEND_REQUEST_REMOVE, req );
	}

	/// <summary>
	/// Sends the player's new profile picture (JPEG bytes).
	/// </summary>
	public void RequestChangeProfilePicture( byte[] bytPicture, string strCallback )
	{
		DnReqSocialProfileChange req = new DnReqSocialProfileChange();
		req.m_bytPicture = bytPicture ?? new byte[0];
		m_queProfileCallback.Enqueue( strCallback );
		Singleton<PmNetworkManager>.Instance.SendWebPacketSocial( DnProtocol.eSubCommand_Social.PROFILE_CHANGE, req );
	}

	/// <summary>
	/// Asks for the gold tree of the village of that account (its helpers).
	/// </summary>
	public void RequestGoldTreeInfo( long nVillageAccountUnique )
	{
		DnReqSocialGoldTreeInfo req = new DnReqSocialGoldTreeInfo();
		req.m_nRequestAccountUnique = nVillageAccountUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSocial( DnProtocol.eSubCommand_Social.GOLD_TREE_INFO, req );
	}

	/// <summary>
	/// Takes the gold of the player's full gold tree.
	/// </summary>
	public void RequestGoldTreeTake()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketSocial( DnProtocol.eSubCommand_Social.GOLD_TREE_TAKE );
	}

	// ---------------------------------------------------------------------------------------
	// Gold tree

	/// <summary>
	/// The gold mushroom row of the village's level: the row of that id, else the last row whose
	/// level limit the village reaches.
	/// </summary>
	public THgoldmushroom GetGoldTreeTableItem()
	{
		THgoldmushroom row = Singleton<DnTableMng>.Instance.GetItem<THgoldmushroom>( m_nGoldTreeVillageLevel, false );
		if( row != null )
			return row;

		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "goldmushroom" );
		if( table == null )
			return null;

		THgoldmushroom best = null;
		for( int i = 0; i < table.GetItemCount(); ++i )
		{
			THgoldmushroom item = table.Index2Item<THgoldmushroom>( i );
			if( item != null && item._LvLimit <= m_nGoldTreeVillageLevel && ( best == null || item._LvLimit >= best._LvLimit ) )
				best = item;
		}
		return best;
	}

	/// <summary>
	/// Whether every slot of the gold tree has a helper, so its gold may be taken.
	/// </summary>
	public bool IsFullGoldTree()
	{
		THgoldmushroom row = GetGoldTreeTableItem();
		return row != null && row._SlotCount > 0 && m_lstGoldTree.Count >= row._SlotCount;
	}

	// ---------------------------------------------------------------------------------------
	// Replies

	// A login's lists and requests are its own account's: those of the account before go.
	[DnRPC_Login( DnProtocol.eSubCommand_Login.LOGIN )]
	private void OnResLogin( DnResLoginLogin kResponse )
	{
		Initialize();
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_LIST )]
	private void OnResFriendList( DnResSocialFriendList kResponse )
	{
		_TakeList( SocialType.Following, kResponse.m_nResult, kResponse.m_nTotalCount, kResponse.m_kInfoNet );
	}

	// The friend requests the player has, with recommendations beside them.
	[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_REGISTRATION )]
	private void OnResFriendRegistration( DnResSocialFriendRegistrationList kResponse )
	{
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS && kResponse.m_kRecommandFriendList.Length > 0 )
			_SetList( SocialType.Recommend, kResponse.m_kRecommandFriendList, kResponse.m_kRecommandFriendList.Length, true );

		_TakeList( SocialType.Follower, kResponse.m_nResult, kResponse.m_nTotalCount, kResponse.m_kRequestFriendList );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_RECOMMEND_LIST )]
	private void OnResFriendRecommendList( DnResSocialFriendRecommendList kResponse )
	{
		_TakeList( SocialType.Recommend, kResponse.m_nResult, kResponse.m_kInfos.Length, kResponse.m_kInfos );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.SEARCH_FRIEND )]
	private void OnResSearchFriend( DnResSocialSearchFriend kResponse )
	{
		_TakeList( SocialType.Search, kResponse.m_nResult, kResponse.m_nTotalCount, kResponse.m_kInfos );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.DELETE_FRIEND_LIST )]
	private void OnResDeleteFriendList( DnResSocialDeleteFriendList kResponse )
	{
		_TakeList( SocialType.DeleteFriend, kResponse.m_nResult, kResponse.m_nTotalCount, kResponse.m_kInfoNet );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.ACTION_LOG )]
	private void OnResActionLog( DnResSocialActionLog kResponse )
	{
		_TakeList( SocialType.Actionlog, kResponse.m_nResult, kResponse.m_kInfoNet.Length, kResponse.m_kInfoNet );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.GET_NICKNAME )]
	private void OnResGetNickName( DnResSocialGetNickName kResponse )
	{
		m_setNickNameWait.Remove( kResponse.m_nRequestAccountUnique );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		AddAccountInfo( kResponse.m_nRequestAccountUnique, NetworkUtility.CharToString( kResponse.m_szNickName ) );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_ADD )]
	private void OnResFriendAdd( DnResSocialFriendAdd kResponse )
	{
		string strCallback = m_queAddCallback.Count > 0 ? m_queAddCallback.Dequeue() : null;
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( string.Format( "{0} ({1})", Singleton<UIStringMng>.Instance.GetString( 6754 ), kResponse.m_nResult ) );
			return;
		}

		AccountInfo info = AddAccountInfo( kResponse.m_nAddAccountUnique, NetworkUtility.CharToString( kResponse.m_szNickName ).TrimEnd( '\0' ) );

		// A request of an account that had asked first makes them friends at once.
		bool bFollower = _RemoveFromList( SocialType.Follower, kResponse.m_nAddAccountUnique );
		if( bFollower || kResponse.m_nFriendStste == (byte)eSocialState.Friend )
		{
			m_setRequested.Remove( kResponse.m_nAddAccountUnique );
			_AddToList( SocialType.Following, info );
			info.socialState = eSocialState.Friend;
		}
		else if( !IsMyFreind( kResponse.m_nAddAccountUnique ) )
		{
			m_setRequested.Add( kResponse.m_nAddAccountUnique );
			info.socialState = eSocialState.Request;
		}
		_RemoveFromList( SocialType.Recommend, kResponse.m_nAddAccountUnique );

		_Broadcast( strCallback );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_REMOVE )]
	private void OnResFriendRemove( DnResSocialFriendRemove kResponse )
	{
		string strCallback = m_queRemoveCallback.Count > 0 ? m_queRemoveCallback.Dequeue() : null;
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		FRIEND_DELETE_COUNT = kResponse.m_nFriendDeleteCount;
		FRIEND_DELETE_TIME = kResponse.m_nFriendDeleteTime;

		_RemoveFromList( SocialType.Following, kResponse.m_nRemoveAccountUnique );
		AccountInfo info = GetAccountInfo( kResponse.m_nRemoveAccountUnique );
		if( info != null )
			info.socialState = eSocialState.None;

		_Broadcast( strCallback );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_REQUEST_REMOVE )]
	private void OnResFriendRequestRemove( DnResSocialFriendRequestRemove kResponse )
	{
		string strCallback = m_queRemoveFollowerCallback.Count > 0 ? m_queRemoveFollowerCallback.Dequeue() : null;
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		_RemoveFromList( SocialType.Follower, kResponse.m_nFriendAccountID );
		_Broadcast( strCallback );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.PROFILE_CHANGE )]
	private void OnResProfileChange( DnResSocialProfileChange kResponse )
	{
		string strCallback = m_queProfileCallback.Count > 0 ? m_queProfileCallback.Dequeue() : null;
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		_Broadcast( strCallback );
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.GOLD_TREE_INFO )]
	private void OnResGoldTreeInfo( DnResSocialGoldTreeInfo kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		m_nGoldTreeVillageLevel = kResponse.m_nVillageLevel;
		m_lstGoldTree.Clear();
		m_lstGoldTree.AddRange( kResponse.m_nHelper );

		if( MushroomUI.Instance != null && DnGUITools.IsActive( MushroomUI.Instance.gameObject ) )
			MushroomUI.Instance.RefreshFriendList();
	}

	[DnRPC_Social( DnProtocol.eSubCommand_Social.GOLD_TREE_TAKE )]
	private void OnResGoldTreeTake( DnResSocialGoldTreeTake kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		m_lstGoldTree.Clear();
	}

	// ---------------------------------------------------------------------------------------

	// A list's reply: the accounts join the list (a first page starts it over), the request
	// waits one less, and its event goes out.
	private void _TakeList( SocialType eType, int nResult, int nTotalCount, SocialInfoNet[] kInfos )
	{
		int nWait;
		m_dicRequestWait.TryGetValue( eType, out nWait );
		m_dicRequestWait[eType] = nWait > 0 ? nWait - 1 : 0;

		Queue<string> callbacks = _ListCallbacks( eType );
		string strCallback = callbacks.Count > 0 ? callbacks.Dequeue() : null;

		if( nResult == (int)DnProtocol.eResult.SUCCESS )
		{
			int nPage;
			if( !m_dicNextPage.TryGetValue( eType, out nPage ) )
				nPage = 1;
			_SetList( eType, kInfos, nTotalCount, nPage <= 1 );
			m_dicNextPage[eType] = nPage + 1;
		}

		_Broadcast( strCallback );

		Callback kCallback;
		if( m_dicKCallback.TryGetValue( eType, out kCallback ) )
		{
			m_dicKCallback.Remove( eType );
			kCallback();
		}
	}

	private void _SetList( SocialType eType, SocialInfoNet[] kInfos, int nTotalCount, bool bClear )
	{
		List<AccountInfo> list;
		if( !m_dicList.TryGetValue( eType, out list ) )
		{
			list = new List<AccountInfo>();
			m_dicList[eType] = list;
		}
		if( bClear )
			list.Clear();

		for( int i = 0; i < kInfos.Length; ++i )
		{
			AccountInfo info = _Take( kInfos[i], eType );
			if( !list.Contains( info ) )
				list.Add( info );
		}
		m_dicTotalCount[eType] = nTotalCount;
	}

	// The account that SocialInfoNet tells of, known from now on, with its current character.
	private AccountInfo _Take( SocialInfoNet net, SocialType eType )
	{
		AccountInfo info = _GetOrAddAccount( net.m_nAccountUnique );

		string strNick = NetworkUtility.CharToString( net.m_szNickName ).TrimEnd( '\0' );
		if( !string.IsNullOrEmpty( strNick ) )
			info.nickName = strNick;
		info.charNick = NetworkUtility.CharToString( net.m_szCharNickName ).TrimEnd( '\0' );
		info.characterClass = net.m_CharacterClass;
		info.charLv = net.m_CharLevel;
		info.battlePoint = net.m_nCharacterPoint;
		info.connectedTime = net.m_nConnectedTime;
		info.partyTime = net.m_nPartyTime;
		info.connectState = (eSOCIAL_STATE)net.m_nState;

		// A friend stays a friend in the other lists it shows in.
		if( eType == SocialType.Following || info.type != SocialType.Following )
			info.type = eType;

		if( eType == SocialType.Following )
		{
			info.socialState = eSocialState.Friend;
			m_setRequested.Remove( info.accountUniqueID );
		}
		else if( info.socialState != eSocialState.Friend )
			info.socialState = m_setRequested.Contains( info.accountUniqueID ) ? eSocialState.Request : eSocialState.None;

		// The current character, as the list tells it.
		CharacterInfo charInfo = null;
		int nIndex = -1;
		for( int i = 0; i < info.listCharInfo.Count; ++i )
		{
			if( info.listCharInfo[i].characterUniqueID == net.m_nCharUnique )
			{
				charInfo = info.listCharInfo[i];
				nIndex = i;
				break;
			}
		}
		if( charInfo == null && net.m_nCharUnique != 0 )
		{
			charInfo = new CharacterInfo();
			charInfo.characterUniqueID = net.m_nCharUnique;
			info.listCharInfo.Add( charInfo );
			nIndex = info.listCharInfo.Count - 1;
		}
		if( charInfo != null )
		{
			charInfo.classID = net.m_CharacterClass;
			charInfo.level = net.m_CharLevel;
			info.currentCharacterIndex = nIndex;
			info.completeCharInfo = true;
			info.requestCharInfoWait = true;
		}

		return info;
	}

	private AccountInfo _GetOrAddAccount( long nAccountUnique )
	{
		AccountInfo info;
		if( !m_dicAccount.TryGetValue( nAccountUnique, out info ) )
		{
			info = new AccountInfo();
			info.accountUniqueID = nAccountUnique;
			m_dicAccount.Add( nAccountUnique, info );
		}
		return info;
	}

	private void _AddToList( SocialType eType, AccountInfo info )
	{
		List<AccountInfo> list;
		if( !m_dicList.TryGetValue( eType, out list ) )
		{
			list = new List<AccountInfo>();
			m_dicList[eType] = list;
		}
		if( list.Contains( info ) )
			return;

		list.Add( info );
		int nTotal;
		if( m_dicTotalCount.TryGetValue( eType, out nTotal ) )
			m_dicTotalCount[eType] = nTotal + 1;
		if( eType == SocialType.Following || info.type != SocialType.Following )
			info.type = eType;
	}

	private bool _RemoveFromList( SocialType eType, long nAccountUnique )
	{
		List<AccountInfo> list;
		if( !m_dicList.TryGetValue( eType, out list ) )
			return false;

		int nRemoved = list.RemoveAll( info => info.accountUniqueID == nAccountUnique );
		int nTotal;
		if( nRemoved > 0 && m_dicTotalCount.TryGetValue( eType, out nTotal ) )
			m_dicTotalCount[eType] = System.Math.Max( 0, nTotal - nRemoved );
		return nRemoved > 0;
	}

	private Queue<string> _ListCallbacks( SocialType eType )
	{
		Queue<string> queue;
		if( !m_dicListCallback.TryGetValue( eType, out queue ) )
		{
			queue = new Queue<string>();
			m_dicListCallback[eType] = queue;
		}
		return queue;
	}

	private static void _Broadcast( string strCallback )
	{
		if( !string.IsNullOrEmpty( strCallback ) )
			EtMessenger.Broadcast( strCallback, MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
