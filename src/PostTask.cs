using System.Collections.Generic;

/// <summary>
/// The task of the player's mail: how many unread posts wait, the posts read so far (a page at
/// a time, dicPost by post id, totalPostCount on the server), taking what a post holds (a wealth
/// is told by WealthGetMessageBoxUI) and deleting posts. The mail screen (PostUI) is refreshed as
/// the replies come in, and so is the farm panel's post box (FarmBaseUI's read tab), which asks
/// for its next page by showing its wait indicator.
/// </summary>
public class PostTask : Task<PostTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public int newPostCount;

	/// <summary>
	/// The posts read so far, by post id, and how many the server holds.
	/// </summary>
	public Dictionary<long, DnPost> dicPost = new Dictionary<long, DnPost>();
	public int totalPostCount;

	/// <summary>
	/// True while a page of posts is asked for.
	/// </summary>
	public bool requestWait;

	private int m_nNextPage = 1;
	private byte m_nCategory = 0;

	// The posts whose contents are asked for one after another (OnRequestAutoGetItem).
	private Queue<long> m_queAutoGet = new Queue<long>();
	private bool m_bGetItemWait = false;
	private HashSet<long> m_setDeleteAfterGet = new HashSet<long>();

	public PostTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		dicPost.Clear();
		totalPostCount = 0;
		requestWait = false;
		m_nNextPage = 1;
		m_queAutoGet.Clear();
		m_bGetItemWait = false;
		m_setDeleteAfterGet.Clear();
	}

	public override void Process()
	{
		base.Process();
		if( !requestWait && IsFarmPostRead() && SundriesFunc.GetComponent<WaitIndicatorUI>( FarmBaseUI.Instance.gameObject ) != null )
			RequestPostRead( SundriesFunc.GetComponent<PostReadItem>( FarmBaseUI.Instance.gameObject ) == null );
	}

	// Whether the farm panel shows its post box.
	private static bool IsFarmPostRead()
	{
		return FarmBaseUI.Instance != null && FarmBaseUI.Instance.gameObject.activeInHierarchy && FarmBaseUI.Instance.CurrentFocusTab == FarmTabType.TabType.PostRead;
	}

	// Asks the server how many new posts wait, after something may have sent the player a post.
	public void CheckRequestPost()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.POST_NEW_COUNT );
	}

	/// <summary>
	/// Asks for a page of the posts of the category (0 for all); bFirstPage starts the list over.
	/// Nothing is asked while a page is under way.
	/// </summary>
	public void RequestPostRead( bool bFirstPage, byte nCategory = 0 )
	{
		if( requestWait )
			return;

		if( bFirstPage || nCategory != m_nCategory )
		{
			m_nNextPage = 1;
			m_nCategory = nCategory;
		}

		requestWait = true;
		DnReqSystemPostRead req = new DnReqSystemPostRead();
		req.m_nRequestPage = m_nNextPage;
		req.m_nCategory = m_nCategory;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.POST_READ, req );
	}

	/// <summary>
	/// The posts read so far, the newest first.
	/// </summary>
	public DnPost[] GetPostList()
	{
		List<DnPost> list = new List<DnPost>( dicPost.Values );
		list.Sort( ( a, b ) => b.m_nSendTime.CompareTo( a.m_nSendTime ) );
		return list.ToArray();
	}

	/// <summary>
	/// Who sent the post: the sender's nickname, or the name of the kind of a system post.
	/// </summary>
	public string GetSenderName( DnPost kPost )
	{
		if( kPost == null )
			return string.Empty;

		string strName = NetworkUtility.CharToString( kPost.m_szSenderNickName ).TrimEnd( '\0' );
		if( !string.IsNullOrEmpty( strName ) )
			return strName;

		// A system post names its kind by the mail category table (_MailType is the post type's name).
		THmailcategory category = Singleton<DnTableMng>.Instance.Value2Item<string>( "mailcategory", "_MailType", ( (DnPost.ePOST_TYPE)kPost.m_nPostType ).ToString() ) as THmailcategory;
		if( category != null && category._CategoryNameID != 0 )
			return Singleton<UIStringMng>.Instance.GetString( category._CategoryNameID );

		return ( (DnPost.ePOST_TYPE)kPost.m_nPostType ).ToString();
	}

	/// <summary>
	/// Takes what the post holds into the player's wealth or bag.
	/// </summary>
	public void OnSendGetItem( long nPostID )
	{
		DnPost kPost;
		if( !dicPost.TryGetValue( nPostID, out kPost ) || kPost.m_IsGet )
			return;

		m_bGetItemWait = true;
		DnReqSystemPostGetItem req = new DnReqSystemPostGetItem();
		req.m_nPostID = nPostID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.POST_GET_ITEM, req );
	}

	/// <summary>
	/// Takes what every post read so far holds, one post after another; an item stops when the
	/// bag is full.
	/// </summary>
	public void OnRequestAutoGetItem()
	{
		m_queAutoGet.Clear();
		foreach( DnPost kPost in GetPostList() )
		{
			if( !kPost.m_IsGet && kPost.m_nIncludeType > (byte)DnPost.eINCLUDE_TYPE.NOT && kPost.m_nIncludeType < (byte)DnPost.eINCLUDE_TYPE.MAX )
				m_queAutoGet.Enqueue( kPost.m_nPostID );
		}

		if( !m_bGetItemWait )
			_NextAutoGet();
	}

	/// <summary>
	/// Deletes the post. bGetItem first takes what it still holds.
	/// </summary>
	public void RequestPostDelete( long nPostID, bool bGetItem )
	{
		DnPost kPost;
		if( bGetItem && dicPost.TryGetValue( nPostID, out kPost ) && !kPost.m_IsGet && kPost.m_nIncludeType > (byte)DnPost.eINCLUDE_TYPE.NOT && kPost.m_nIncludeType < (byte)DnPost.eINCLUDE_TYPE.MAX )
		{
			m_setDeleteAfterGet.Add( nPostID );
			OnSendGetItem( nPostID );
			return;
		}

		DnReqSystemPostDelete req = new DnReqSystemPostDelete();
		req.m_nPostID = nPostID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.POST_DELETE, req );
	}

	private void _NextAutoGet()
	{
		while( m_queAutoGet.Count > 0 )
		{
			long nPostID = m_queAutoGet.Dequeue();
			DnPost kPost;
			if( !dicPost.TryGetValue( nPostID, out kPost ) || kPost.m_IsGet )
				continue;

			if( kPost.m_nIncludeType == (byte)DnPost.eINCLUDE_TYPE.ITEM && Task<PlayerTask>.Instance.Inventory.IsInventoryFull )
			{
				m_queAutoGet.Clear();
				return;
			}

			OnSendGetItem( nPostID );
			return;
		}
	}

	private void _RefreshUI()
	{
		GameUIGuide.sPostCount = newPostCount;
		if( PostUI._IS_INSTANCED )
			PostUI.Instance.RefreshCurTap();
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.POST_NEW_COUNT )]
	private void OnResPostNewCount( DnResSystemPostNewCount kResponse )
	{
		int nCount = 0;
		for( int i = 0; i < kResponse.m_kMailCounts.Length; ++i )
			nCount += kResponse.m_kMailCounts[i].m_nNewCount;
		newPostCount = nCount;
		GameUIGuide.sPostCount = newPostCount;
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.POST_READ )]
	private void OnResPostRead( DnResSystemPostRead kResponse )
	{
		requestWait = false;
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		if( m_nNextPage <= 1 )
			dicPost.Clear();

		for( int i = 0; i < kResponse.m_kPosts.Length; ++i )
			dicPost[kResponse.m_kPosts[i].m_nPostID] = kResponse.m_kPosts[i];

		totalPostCount = kResponse.m_nTotalCount;
		if( kResponse.m_kPosts.Length > 0 )
			++m_nNextPage;

		// The posts read count as read.
		int nUnread = 0;
		foreach( DnPost kPost in dicPost.Values )
		{
			if( kPost.m_nReadTime == 0 )
				++nUnread;
		}
		if( nUnread < newPostCount )
			newPostCount = nUnread;

		_RefreshUI();
		if( IsFarmPostRead() )
			FarmBaseUI.Instance.SendMessage( "OnRecvPostList", kResponse.m_kPosts );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.POST_GET_ITEM )]
	private void OnResPostGetItem( DnResSystemPostGetItem kResponse )
	{
		m_bGetItemWait = false;
		bool bDelete = m_setDeleteAfterGet.Remove( kResponse.m_nPostID );

		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			m_queAutoGet.Clear();
			return;
		}

		DnPost kPost;
		if( dicPost.TryGetValue( kResponse.m_nPostID, out kPost ) )
		{
			PlayerTask player = Task<PlayerTask>.Instance;
			switch( (DnPost.eINCLUDE_TYPE)kPost.m_nIncludeType )
			{
			case DnPost.eINCLUDE_TYPE.CASH:
				player.Inventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
				_ShowWealth( WealthType.Cash, kPost.m_nCash );
				break;
			case DnPost.eINCLUDE_TYPE.GOLD:
				player.Inventory.SetGold( kResponse.m_nResultGold );
				_ShowWealth( WealthType.Gold, kPost.m_nGold );
				break;
			case DnPost.eINCLUDE_TYPE.STAR:
				player.Inventory.SetStar( (short)kResponse.m_nResultStar );
				_ShowWealth( WealthType.Star, kPost.m_nStar );
				break;
			case DnPost.eINCLUDE_TYPE.KEY:
				Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, (short)kResponse.m_nResultKey );
				_ShowWealth( WealthType.Key, kPost.m_nKey );
				break;
			case DnPost.eINCLUDE_TYPE.ITEM:
				player.Inventory.SetItem( kResponse.m_kItemNet );
				break;
			}
			kPost.m_IsGet = true;
		}

		if( bDelete )
			RequestPostDelete( kResponse.m_nPostID, false );

		// The rows show a post taken by themselves (PostReadItem), with their detail left open.
		GameUIGuide.sPostCount = newPostCount;
		_NextAutoGet();
	}

	// The wealth a post held, told as it comes (one after another when several come at once).
	private static void _ShowWealth( WealthType eType, long nValue )
	{
		if( WealthGetMessageBoxUI.Instance != null )
			WealthGetMessageBoxUI.Instance.OpenUI( eType, nValue );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.POST_DELETE )]
	private void OnResPostDelete( DnResSystemPostDelete kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		if( dicPost.Remove( kResponse.m_nPostID ) && totalPostCount > 0 )
			--totalPostCount;

		_RefreshUI();
		if( IsFarmPostRead() )
			FarmBaseUI.Instance.OnRecvPostDelete( kResponse.m_nPostID );
	}
}
