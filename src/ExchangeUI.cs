using UnityEngine;

/// <summary>
/// The player exchange screen (the village menu's Exchange button): the products on sale (Buy),
/// the sell panel (Sell: ExchangeSellUI with the inventory beside it, from which an item is
/// dragged onto it) and the player's own listings (OnSale). The products are ExchangeItem rows of
/// its grid; a row opens ExchangeDetailInfoUI.
/// </summary>
public class ExchangeUI : MonoBehaviour
{
	public enum eSELECT_TAB
	{
		Tab_Buy,
		Tab_Sell,
		Tab_OnSale,
	}

	public static ExchangeUI Instance = null;

	private const string SEARCH_CALLBACK = "OnRecvExchangeSearch";
	private const string REGISTER_LIST_CALLBACK = "OnRecvExchangeRegisterList";

	private UIGrid mGrid = null;
	private eSELECT_TAB meSelectTab = eSELECT_TAB.Tab_Buy;

	void Awake()
	{
		mGrid = SundriesFunc.GetComponentInChildren<UIGrid>( gameObject, "UIGrid_Item", true );
		Instance = this;
	}

	void OnEnable()
	{
		EtMessenger<DnResExchangeSearch>.AddListener( SEARCH_CALLBACK, OnRecvExchangeSearch );
		EtMessenger<DnResExchangeRegisterList>.AddListener( REGISTER_LIST_CALLBACK, OnRecvExchangeRegisterList );
	}

	void OnDisable()
	{
		EtMessenger<DnResExchangeSearch>.RemoveListener( SEARCH_CALLBACK, OnRecvExchangeSearch );
		EtMessenger<DnResExchangeRegisterList>.RemoveListener( REGISTER_LIST_CALLBACK, OnRecvExchangeRegisterList );
	}

	public void Open()
	{
		NGUITools.SetActive( gameObject, true );
		// The count of the player's listings, which the sell panel shows.
		Task<ExchangeTask>.Instance.RequestRegisterList( REGISTER_LIST_CALLBACK );
		ChangeBuyTab( eSELECT_TAB.Tab_Buy );
	}

	public void Close()
	{
		if( ExchangeSellUI.Instance != null )
			ExchangeSellUI.Instance.OpenUI( false );
		if( ExchangeDetailInfoUI.Instance != null )
			ExchangeDetailInfoUI.Instance.gameObject.SetActiveRecursively( false );
		if( CharacterUI.Instance != null )
			CharacterUI.Instance.Close();

		SundriesFunc.RefreshGridPanel( mGrid, string.Empty );
		NGUITools.SetActive( gameObject, false );
	}

	void OnClose()
	{
		Close();
	}

	/// <summary>
	/// Shows a tab: Buy asks for the products on sale, OnSale for the player's listings, Sell
	/// opens the sell panel and the inventory.
	/// </summary>
	public void ChangeBuyTab( eSELECT_TAB eTab )
	{
		meSelectTab = eTab;
		SundriesFunc.RefreshGridPanel( mGrid, string.Empty );

		bool bSell = ( eTab == eSELECT_TAB.Tab_Sell );
		if( ExchangeSellUI.Instance != null )
			ExchangeSellUI.Instance.OpenUI( bSell );

		switch( eTab )
		{
		case eSELECT_TAB.Tab_Buy:
			Task<ExchangeTask>.Instance.RequestSearch( new DnReqExchangeSearch(), SEARCH_CALLBACK );
			break;
		case eSELECT_TAB.Tab_Sell:
			if( CharacterUI.Instance != null )
				CharacterUI.Instance.Open( CharacterUI.Type._Inventory, DnActor.s_LocalActor, false, false, true );
			break;
		case eSELECT_TAB.Tab_OnSale:
			Task<ExchangeTask>.Instance.RequestRegisterList( REGISTER_LIST_CALLBACK );
			break;
		}
	}

	void OnClickTabBuy()
	{
		ChangeBuyTab( eSELECT_TAB.Tab_Buy );
	}

	void OnClickTabSell()
	{
		ChangeBuyTab( eSELECT_TAB.Tab_Sell );
	}

	void OnClickTabOnSale()
	{
		ChangeBuyTab( eSELECT_TAB.Tab_OnSale );
	}

	// Takes the row of a product that is sold, cancelled or gone off the list.
	public void RemoveChildItem( long nProductID )
	{
		if( mGrid == null )
			return;

		Transform tfGrid = mGrid.transform;
		for( int i = tfGrid.GetChildCount() - 1; i >= 0; --i )
		{
			ExchangeItem item = SundriesFunc.GetComponent<ExchangeItem>( tfGrid.GetChild( i ).gameObject );
			if( item != null && item.product != null && item.product.m_nProductID == nProductID )
				Object.DestroyImmediate( item.gameObject );
		}
		mGrid.Reposition();
	}

	void OnRecvExchangeSearch( DnResExchangeSearch kResponse )
	{
		if( meSelectTab != eSELECT_TAB.Tab_Buy || kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		ShowProducts( kResponse.m_kProducts, false );
	}

	void OnRecvExchangeRegisterList( DnResExchangeRegisterList kResponse )
	{
		if( meSelectTab != eSELECT_TAB.Tab_OnSale || kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		ShowProducts( kResponse.m_kProducts, true );
	}

	void ShowProducts( DnProduct[] kProducts, bool bOnSale )
	{
		GameObject goPrefab = SundriesFunc.RefreshGridPanel( mGrid, "UI/ExchangeItem" );
		if( goPrefab == null )
			return;

		foreach( DnProduct product in kProducts )
		{
			if( product == null )
				continue;

			GameObject goItem = NGUITools.AddChild( mGrid.gameObject, goPrefab );
			goItem.name = string.Format( "{0:D10}", product.m_nExpireDate );
			goItem.transform.localScale = goPrefab.transform.localScale;

			ExchangeItem item = SundriesFunc.GetComponent<ExchangeItem>( goItem );
			if( item == null )
				continue;
			item.product = product;
			item.SetInfo( product, bOnSale );
		}

		mGrid.Reposition();
	}
}
