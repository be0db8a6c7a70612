using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item list of the crafting screen: an icon for each recipe of the category (categoryID) with
/// what it makes, and the count of the made item the bag holds. A click shows the item.
/// </summary>
public class Craft_ItemUI : GeneralUI
{
	public UIGrid grid;
	public int categoryID;

	private List<DnItem> m_listShown = new List<DnItem>();

	public override void Open()
	{
		base.Open();
		UpdateItemList();
	}

	protected override void Close()
	{
		ClearShown();
		base.Close();
	}

	public void UpdateItemList()
	{
		if( grid == null )
			return;

		ClearShown();
		DnGUITools.ClearChildren( grid.gameObject );

		foreach( THcraftrecipe kRecipe in Singleton<DnTableMng>.Instance.Value2ItemList<int>( "craftrecipe", "_CategoryID", categoryID, false, false ) ?? new List<ITableHeader>() )
		{
			DnItem kItem = DnItem.Create( kRecipe._Result_ItemID, 0, Mathf.Max( 1, Task<PlayerTask>.Instance.Inventory.GetItemCount( kRecipe._Result_ItemID ) ) );
			if( kItem == null )
				continue;
			kItem.transform.parent = transform;
			m_listShown.Add( kItem );

			ItemObject_Mini kMini = ItemObject_Mini.Create( grid.gameObject, Vector3.zero, true );
			if( kMini == null )
				continue;
			kMini.SetDnItem( kItem, true );
			kMini.OnClickCBParam = OnClickItem;
		}
		grid.Reposition();
	}

	private void ClearShown()
	{
		foreach( DnItem kItem in m_listShown )
		{
			if( kItem != null )
				Destroy( kItem.gameObject );
		}
		m_listShown.Clear();
	}

	private void OnClickItem( ItemObject_Mini kMini )
	{
		ItemInfoPopUI kPopup = MonoSingleton<UIManager>.instance.OpenUI( UIList.ItemInfoPopUI ) as ItemInfoPopUI;
		if( kPopup != null )
			kPopup.SetItemAuto( kMini.item, ItemInfoPopUI.WhereOpen.Default, null );
	}
}
