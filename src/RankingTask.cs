/// <summary>
/// The task of the rankings: the tab of each kind of ranking (its icon and its name, from the
/// ranking table's row of the kind), and the pages of a ranking that the server sends, which go
/// to the ranking screen ("OnRecvRankingList").
/// </summary>
public class RankingTask : Task<RankingTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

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

	[DnRPC_Search( DnProtocol.eSubCommand_Search.RANKING_LIST )]
	void OnResRankingList( DnResSearchRankingList kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		EtMessenger<DnResSearchRankingList>.Broadcast( "OnRecvRankingList", kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
