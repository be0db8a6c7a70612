using UnityEngine;

/// <summary>
/// A hero's equipment on the hero popup: the weapon, helmet, armour, gloves, ring and necklace the
/// hero wears, each on its icon (slots, in that order; an empty place hides its icon). A click on
/// an icon goes to selectSlotCB.
/// </summary>
public class HeroEquipSlot : MonoBehaviour
{
	public ItemObject_Mini[] slots = new ItemObject_Mini[6];
	public System.Action<ItemObject_Mini> selectSlotCB;

	public void Disp( DnActor kActor )
	{
		MAPartsBody kBody = kActor != null ? kActor.PartsBody : null;
		DnItem[] kItems = new DnItem[6];
		if( kBody != null )
		{
			kItems[0] = kBody.GetWeapon();
			kItems[1] = kBody.GetParts( DnItem.ItemSubType._Helmet );
			kItems[2] = kBody.GetParts( DnItem.ItemSubType._Armor );
			kItems[3] = kBody.GetParts( DnItem.ItemSubType._Gloves );
			kItems[4] = kBody.GetAcc( DnItem.ItemSubType._Ring );
			kItems[5] = kBody.GetAcc( DnItem.ItemSubType._Necklace );
		}

		for( int i = 0; i < slots.Length; ++i )
		{
			if( slots[i] == null )
				continue;
			slots[i].SetDnItem( i < kItems.Length ? kItems[i] : null, false );
			slots[i].OnClickCBParam = OnSelectSlot;
		}
	}

	private void OnSelectSlot( ItemObject_Mini kMini )
	{
		if( selectSlotCB != null && kMini != null && kMini.item != null )
			selectSlotCB( kMini );
	}
}
