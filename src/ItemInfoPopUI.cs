using UnityEngine;

/// <summary>
/// The item's information in a popup: the item, and beside it what the character wears in the
/// item's place (the local character when none is named). In a dungeon (a picked-up item) the
/// worn item is not shown.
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

	public void SetItemAuto( DnItem kItem, WhereOpen eWhere, DnActor kActor )
	{
		if( itemInfo != null )
			itemInfo.Set( kItem );

		DnActor kWearer = kActor != null ? kActor : DnActor.s_LocalActor;
		DnItem kEquip = null;
		if( eWhere != WhereOpen.Dungeon && kItem != null && kWearer != null && kWearer.PartsBody != null )
			kEquip = kWearer.PartsBody.GetParts( kItem );
		if( kEquip == kItem )
			kEquip = null;

		if( equipInfo != null )
		{
			equipInfo.gameObject.SetActive( kEquip != null );
			if( kEquip != null )
				equipInfo.Set( kEquip );
		}
	}

	void OnOK()
	{
		OnClose();
	}
}
