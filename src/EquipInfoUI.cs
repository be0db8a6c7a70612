/*
 * Shows an actor's nine equipment slots with a detail panel and a character view. SetActor stores
 * the actor and passes it to the detail panel and the view. Update then re-reads the actor's
 * parts, weapon and accessories into every slot each frame, so the slots follow equipment changes
 * without further calls. The previous and next handlers ask the OnCharacterChangeButton delegate
 * for another actor and show it.
 */
using System;
using UnityEngine;

public class EquipInfoUI : MonoBehaviour
{
	public delegate DnActor OnCharacterChangeButtonDelegate(bool next);

	private ItemSlotUI[] mItemSlot = new ItemSlotUI[9];
	private CharDetailInfo mDetailInfo;
	private DnActor mActor;
	private CharInfoCharacterView mCharView;

	public OnCharacterChangeButtonDelegate OnCharacterChangeButton;
	
	void Awake()
	{
		mDetailInfo	= SundriesFunc.GetComponentInChildren<CharDetailInfo>( gameObject );
		for(int i=0; i<mItemSlot.Length; ++i)
		{
			// Slot i is found by "ItemSlot" plus the name of the SlotType member with value i, so
			// SlotType must name each value from 0 to 8, with matching children.
			mItemSlot[i] = SundriesFunc.GetComponentInChildren<ItemSlotUI>( gameObject, "ItemSlot"+Enum.GetName(typeof(ItemSlotUI.SlotType), i) );				
		}
		
		mCharView = SundriesFunc.GetComponentInChildren<CharInfoCharacterView>( gameObject );
	}

	void Update()
	{
		// Slots stop refreshing while no actor is set, including after the change delegate returns
		// null.
		if(mActor == null)
			return;
		
		mItemSlot[0].SetItem( mActor.PartsBody.GetParts( DnItem.ItemSubType._Helmet ), mActor );
		mItemSlot[1].SetItem( mActor.PartsBody.GetParts( DnItem.ItemSubType._Armor ), mActor );
		mItemSlot[2].SetItem( mActor.PartsBody.GetParts( DnItem.ItemSubType._Gloves ), mActor );
		mItemSlot[3].SetItem( mActor.Weapon, mActor );
		mItemSlot[4].SetItem( mActor.PartsBody.GetAcc( DnItem.ItemSubType._Ring ), mActor );
		mItemSlot[5].SetItem( mActor.PartsBody.GetAcc( DnItem.ItemSubType._Necklace ), mActor );
		mItemSlot[6].SetItem( mActor.PartsBody.GetParts( DnItem.ItemSubType._Hat ), mActor );
		mItemSlot[7].SetItem( mActor.PartsBody.GetParts( DnItem.ItemSubType._Mask ), mActor );
		mItemSlot[8].SetItem( mActor.PartsBody.GetParts( DnItem.ItemSubType._Back ), mActor );
	}
	
	private void OnChangeCharPre()
	{
		if(OnCharacterChangeButton != null)
		{
			SetActor(OnCharacterChangeButton(false));
		}
	}
	
	private void OnChangeCharNext()
	{
		if(OnCharacterChangeButton != null)
		{
			SetActor(OnCharacterChangeButton(true));
		}
	}

	public void SetActor(DnActor kActor)
	{
		gameObject.SetActiveRecursively(true);

		mActor = kActor;

		mDetailInfo.SetActor(mActor);
		mCharView.SetActor(mActor);
		mCharView.LookCamera();
	}
}
