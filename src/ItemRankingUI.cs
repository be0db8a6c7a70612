using UnityEngine;

/// <summary>
/// The ranking of an item among the items of its kind that players hold: OpenUI asks the server
/// for the list around the item (Search/SEARCH_ITEM_LIST, first page) and shows the window; the
/// rows (ItemRankingItem) come with the search replies.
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

	void Awake()
	{
		m_Instance = this;
		mGrid = SundriesFunc.GetComponentInChildren<UIGrid>( gameObject, "UIGrid", true );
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

		DnReqSearchSearchItemList kRequest = new DnReqSearchSearchItemList();
		kRequest.m_nItemSerialID = nItemSerialID;
		kRequest.m_nItemType = (byte)eItemType;
		kRequest.m_nRequestPage = 0;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSearch( DnProtocol.eSubCommand_Search.SEARCH_ITEM_LIST, kRequest );
	}

	void OnClose()
	{
		DnGUITools.SetActive( gameObject, false );
	}
}
