/// <summary>
/// The task of the rankings: the tab of each kind of ranking (its icon and its name, from the
/// ranking table's row of the kind), and the pages of a ranking that the server sends, which go
/// to the ranking screen ("OnRecvRankingList"), as does a ranked player's character that it asks
/// for ("RecvRankCharaterInfo").
/// </summary>
public class RankingTask : Task<RankingTask>, IDnNetMsg, IDnNetMsgWorker
{
	// The rows of a page of a ranking.
	public const int RANKING_PAGE_SIZE = 10;

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	/// <summary>
	/// The page (from 1) of the ranking that came last.
	/// </summary>
	public int ReceivedPage { get; private set; }

	int m_nRequestPage;

	public RankingTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	/// <summary>
	/// The icon of the kind's tab, lit while the tab is chosen: "Icon_Rank_{kind}_On" or "_Off".
	/// </summary>
	public string GetRankTypeSpriteName( eRANK_TYPE eType, bool bSelected )
	{
		return string.Format( "Icon_Rank_{0}_{1}", (int)eType, bSelected ? "On" : "Off" );
	}

	/// <summary>
	/// The name of the kind's tab: the title of the ranking table's row of the kind
	/// (_RankingType).
	/// </summary>
	public string GetRankTabLabelText( eRANK_TYPE eType )
	{
		THranking row = Singleton<DnTableMng>.Instance.Value2Item<int>( "ranking", "_RankingType", (int)eType ) as THranking;
		if( row == null )
			return eType.ToString();
		return Singleton<UIStringMng>.Instance.GetString( row._RankingTargetTitle );
	}

	/// <summary>
	/// Asks for a page (from 1) of the ranking of the kind: the rows of its places; page 0 is the
	/// page that holds the player's own place.
	/// </summary>
	public void RequestRankingList( eRANK_TYPE eType, int nPage )
	{
		m_nRequestPage = nPage;

		DnReqSearchRankingList kRequest = new DnReqSearchRankingList();
		kRequest.m_nRankType = (byte)eType;
		if( nPage > 0 )
		{
			kRequest.m_nBeginIdx = ( nPage - 1 ) * RANKING_PAGE_SIZE + 1;
			kRequest.m_nEndIdx = nPage * RANKING_PAGE_SIZE;
		}
		Singleton<PmNetworkManager>.Instance.SendWebPacketSearch( DnProtocol.eSubCommand_Search.RANKING_LIST, kRequest );
	}

	[DnRPC_Search( DnProtocol.eSubCommand_Search.RANKING_LIST )]
	void OnResRankingList( DnResSearchRankingList kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		ReceivedPage = m_nRequestPage;
		if( ReceivedPage <= 0 )
			ReceivedPage = kResponse.m_nCurrentMyRank > 0 ? ( kResponse.m_nCurrentMyRank - 1 ) / RANKING_PAGE_SIZE + 1 : 1;
		EtMessenger<DnResSearchRankingList>.Broadcast( "OnRecvRankingList", kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	// A character the ranking screen asked for goes to it; the screen listens while it shows.
	[DnRPC_Char( DnProtocol.eSubCommand_Char.CHAR_INFO )]
	void OnResCharInfo( DnActorBaseNet kActor )
	{
		EtMessenger<DnActorBaseNet>.Broadcast( "RecvRankCharaterInfo", kActor, MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
