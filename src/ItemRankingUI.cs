using UnityEngine;

/// <summary>
/// The ranking of an item among the items of its kind that players hold: OpenUI asks the server
/// for the list around the item (Search/SEARCH_ITEM_LIST, first page) and shows the window; the
/// reply (SetList) makes a row (ItemRankingItem, the view UI/ItemRankingItem) for each place, the
/// asked item's own row marked, and the asked item's place in MyRankLabel.
/// </summary>
public class ItemRankingUI : MonoBehaviour
{
	private static ItemRankingUI m_Instance;

	public static string _MY_NAME = "ItemRankingUI";

	public static ItemRankingUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			return m_Instance;
		}
	}

	private UIGrid mGrid;
	private UILabel mMyRank;
	private GameObject mItemPrefab;
	private long mItemSerialID;

	void Awake()
	{
		m_Instance = this;
		mGrid = SundriesFunc.GetComponentInChildren<UIGrid>( gameObject, "UIGrid", true );
		mMyRank = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "MyRankLabel", true );
		mItemPrefab = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/ItemRankingItem" );
	}

	void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}

	public void OpenUI( long nItemSerialID, DnItem.ItemType eItemType )
	{
		DnGUITools.SetActiveSelf( gameObject, true );
		if( mGrid != null )
			DnGUITools.ClearChildren( mGrid.gameObject );
		if( mMyRank != null )
			mMyRank.text = string.Empty;

		mItemSerialID = nItemSerialID;
		DnReqSearchSearchItemList kRequest = new DnReqSearchSearchItemList();
		kRequest.m_nItemSerialID = nItemSerialID;
		kRequest.m_nItemType = (byte)eItemType;
		kRequest.m_nRequestPage = 0;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSearch( DnProtocol.eSubCommand_Search.SEARCH_ITEM_LIST, kRequest );
	}

	// The places of the reply, in rank order; each row holds an item of its own.
	public void SetList( DnResSearchSearchItemList kResponse )
	{
		if( !gameObject.activeSelf || kResponse.m_nItemSerialID != mItemSerialID || mGrid == null )
			return;

		DnGUITools.ClearChildren( mGrid.gameObject );
		foreach( DnItemRankingNet kRow in kResponse.m_kRankings )
		{
			DnItem kItem = DnItem.Create( kRow.m_kItem, false );
			GameObject obj = DnGUITools.AddChildItem( mGrid.gameObject, mItemPrefab, string.Format( "Rank{0}", kRow.m_nRank ) );
			ItemRankingItem kRankItem = obj != null ? obj.GetComponent<ItemRankingItem>() : null;
			if( kItem == null || kRankItem == null )
				continue;

			Task<SocialTask>.Instance.AddAccountInfo( kRow.m_nAccountUnique, NetworkUtility.CharToString( kRow.m_szNickName ) );
			kRankItem.SetInfo( kRow.m_nRank, kItem, kRow.m_nAccountUnique, kRow.m_kItem.SerialID == mItemSerialID );
		}
		mGrid.Reposition();

		if( mMyRank != null )
			mMyRank.text = kResponse.m_nMyRank.ToString();
	}

	void OnClose()
	{
		DnGUITools.SetActive( gameObject, false );
	}
}
