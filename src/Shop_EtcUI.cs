using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop of gems, hero stones and costumes: a tab each, showing the item store rows of the
/// tab's category (categoryIDs, in eTabs order) as market items.
/// </summary>
public class Shop_EtcUI : GeneralUI
{
	public enum eTabs
	{
		Gem,
		HeroStone,
		Costume,
	}

	public UICheckbox[] tabButtons = new UICheckbox[3];
	public int[] categoryIDs = new int[3];
	public UIGrid grid;
	public GameObject storeItemPrefab;

	private eTabs m_eTab = eTabs.Gem;

	public void Set( eTabs eTab )
	{
		m_eTab = eTab;
		for( int i = 0; i < tabButtons.Length; ++i )
		{
			if( tabButtons[i] != null )
				tabButtons[i].isChecked = ( i == (int)eTab );
		}
		Refresh();
	}

	private void Refresh()
	{
		if( grid == null || storeItemPrefab == null )
			return;

		DnGUITools.ClearChildren( grid.gameObject );
		int nCategory = (int)m_eTab < categoryIDs.Length ? categoryIDs[(int)m_eTab] : 0;
		List<ITableHeader> listRow = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "itemstore", "_CategoryID", nCategory, false, false ) ?? new List<ITableHeader>();
		foreach( THitemstore row in listRow )
		{
			GameObject go = DnGUITools.AddChildItem( grid.gameObject, storeItemPrefab );
			ShopMarketStoreItem kItem = go != null ? go.GetComponent<ShopMarketStoreItem>() : null;
			if( kItem != null )
				kItem.SetInfo( row );
		}
		grid.Reposition();
	}

	// A tab's checkbox changed (the checkbox's receiver message).
	void OnActivateTab( bool bChecked )
	{
		if( !bChecked )
			return;
		for( int i = 0; i < tabButtons.Length; ++i )
		{
			if( tabButtons[i] != null && tabButtons[i].isChecked && i != (int)m_eTab )
			{
				m_eTab = (eTabs)i;
				Refresh();
				return;
			}
		}
	}

	void OnCloseBtn()
	{
		OnClose();
	}
}
