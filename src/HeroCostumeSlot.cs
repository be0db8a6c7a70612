using UnityEngine;

/// <summary>
/// A hero's costumes on the hero popup: the back, mask and hat costumes the hero wears, each on
/// its icon (slots, in that order; an empty place hides its icon). A click on an icon goes to
/// selectSlotCB.
/// </summary>
public class HeroCostumeSlot : MonoBehaviour
{
	public ItemObject_Mini[] slots = new ItemObject_Mini[3];
	public System.Action<ItemObject_Mini> selectSlotCB;

	public void Disp( DnActor kActor )
	{
		MAPartsBody kBody = kActor != null ? kActor.PartsBody : null;
		DnItem.ItemSubType[] eSubTypes = { DnItem.ItemSubType._Back, DnItem.ItemSubType._Mask, DnItem.ItemSubType._Hat };

		for( int i = 0; i < slots.Length; ++i )
		{
			if( slots[i] == null )
				continue;
			DnItem kItem = kBody != null && i < eSubTypes.Length ? kBody.GetParts( eSubTypes[i] ) : null;
			slots[i].SetDnItem( kItem, false );
			slots[i].OnClickCBParam = OnSelectSlot;
		}
	}

	private void OnSelectSlot( ItemObject_Mini kMini )
	{
		if( selectSlotCB != null && kMini != null && kMini.item != null )
			selectSlotCB( kMini );
	}
}
