using UnityEngine;

/// <summary>
/// The item's information in a popup: the item, and beside it what the character wears in the
/// item's place (the local character when none is named), with the comparison of the two
/// (ItemDetailInfo: the difference of their values, the item's ranking, the use of a dye). In a
/// dungeon (a picked-up item) the worn item is not shown. An item of the player's bag can be
/// taken on to the item screen (ItemInfoUI: equip, sell, enchant) and a dye used; other items are
/// only looked at.
/// </summary>
public class ItemInfoPopUI : GeneralUI
{
	// Where the popup was opened from.
	public enum WhereOpen
	{
		Default,
		Dungeon,
	}

	public ItemDetailInfoUINew itemInfo;
	public ItemDetailInfoUINew equipInfo;
	public ItemDetailInfo detailInfo;
	public GameObject btnItemInfo;

	private DnItem m_kItem;
	private DnItem m_kEquipItem;

	public void SetItemAuto( DnItem kItem, WhereOpen eWhere, DnActor kActor )
	{
		DnActor kWearer = kActor != null ? kActor : DnActor.s_LocalActor;
		DnItem kEquip = null;
		if( eWhere != WhereOpen.Dungeon && kItem != null && kWearer != null && kWearer.PartsBody != null )
			kEquip = kWearer.PartsBody.GetParts( kItem );
		SetItem( kItem, kEquip );
	}

	public void SetItem( DnItem kItem, DnItem kEquipItem )
	{
		m_kItem = kItem;
		m_kEquipItem = kEquipItem != kItem ? kEquipItem : null;

		if( itemInfo != null )
			itemInfo.Set( kItem );

		if( equipInfo != null )
		{
			equipInfo.gameObject.SetActive( m_kEquipItem != null );
			if( m_kEquipItem != null )
				equipInfo.Set( m_kEquipItem );
		}

		// Only an item of the bag is used from here, and of the bag's items only a dye: the rest
		// is worn, sold or enchanted through the item screen.
		bool bMine = kItem != null && Task<PlayerTask>.Instance.Inventory.GetFindItemUniqueID( kItem.UniqueID ) == kItem;
		if( detailInfo != null && kItem != null )
		{
			detailInfo.lookOnly = !bMine || ( kItem.m_ItemType != DnItem.ItemType._CharacterColor && kItem.m_ItemType != DnItem.ItemType._ItemColor );
			detailInfo.SetItem( kItem, m_kEquipItem );
		}
		if( btnItemInfo != null )
			btnItemInfo.SetActive( bMine && CharInfoUI._IS_INSTANCED && CharInfoUI.Instance.gameObject.activeSelf );
	}

	// The item screen for the item of the bag, against what is worn in its place.
	void OnItemInfo()
	{
		DnItem kItem = m_kItem;
		DnItem kEquip = m_kEquipItem;
		OnClose();
		if( kItem != null && ItemInfoUI.Instance != null )
			ItemInfoUI.Instance.Open( kEquip, kItem );
	}

	void OnOK()
	{
		OnClose();
	}
}
