using System.Collections.Generic;

/// <summary>
/// The task of the searches (items, rankings): the screens that wait for the answers of a search
/// mode add a function for it, and an answer (Search SEARCH) goes to every function of its mode.
/// The ranking of an item's kind (SEARCH_ITEM_LIST) goes to the item ranking screen.
/// </summary>
public class SearchTask : Task<SearchTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	Dictionary<DnRanking.eSEARCH_MODE, List<Callback<SearchInfo>>> m_dicFunction = new Dictionary<DnRanking.eSEARCH_MODE, List<Callback<SearchInfo>>>();

	public SearchTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	public void AddFunction( DnRanking.eSEARCH_MODE eMode, Callback<SearchInfo> kFunction )
	{
		List<Callback<SearchInfo>> list;
		if( !m_dicFunction.TryGetValue( eMode, out list ) )
		{
			list = new List<Callback<SearchInfo>>();
			m_dicFunction.Add( eMode, list );
		}
		if( !list.Contains( kFunction ) )
			list.Add( kFunction );
	}

	public void RemoveFunction( DnRanking.eSEARCH_MODE eMode, Callback<SearchInfo> kFunction )
	{
		List<Callback<SearchInfo>> list;
		if( m_dicFunction.TryGetValue( eMode, out list ) )
			list.Remove( kFunction );
	}

	[DnRPC_Search( DnProtocol.eSubCommand_Search.SEARCH )]
	void OnResSearch( DnResSearchSearch kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		SearchInfo kInfo = new SearchInfo( kResponse );
		List<Callback<SearchInfo>> list;
		if( !m_dicFunction.TryGetValue( kInfo.m_eSearchMode, out list ) )
			return;

		foreach( Callback<SearchInfo> kFunction in list.ToArray() )
			kFunction( kInfo );
	}

	[DnRPC_Search( DnProtocol.eSubCommand_Search.SEARCH_ITEM_LIST )]
	void OnResSearchItemList( DnResSearchSearchItemList kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
			return;
		}

		if( ItemRankingUI.Instance != null )
			ItemRankingUI.Instance.SetList( kResponse );
	}
}
