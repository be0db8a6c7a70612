/*
 * Lets an equipped item slot be dragged onto the inventory panel. Update starts the drag once the
 * pointer has moved far enough left, and each Drag step raycasts the inventory panel's collider
 * from the mouse. Drop then sends CmdChangeItem with null and the slot's item, but only when that
 * last raycast hit.
 */
using UnityEngine;


public class ItemSlotDragDrop : DragDropBase
{
	bool mAvailableUnequip;

	public override void DragStart()
	{
		EtMessenger.Broadcast("HideItemDetailInfo",MessengerMode.DONT_REQUIRE_LISTENER);
	}

	public override void Drag(Vector2 delta)
	{
		base.Drag(delta);
		FindCollider(delta);
	}


	public override void Drop()
	{
		base.Drop();
		bool bActionFailed = false;
		//	인벤토리에 끌어다 놓은 경우.
		if ( mAvailableUnequip == true ) {
			ItemSlotUI pItemSlot = SundriesFunc.GetComponent<ItemSlotUI>(gameObject);
			if ( pItemSlot != null ) {
				// The flag passed to DestroyDragItem is true only on this path.
				DnActor.s_LocalActor.CmdChangeItem(null , pItemSlot.GetItem());
				bActionFailed = true;
			}
		}

		DestroyDragItem(bActionFailed);
		mAvailableUnequip = false;
	}

	void FindCollider(Vector2 delta)
	{
		// Cleared first so it reports only this step's hit; the panel collider is switched on
		// before the 100-unit raycast.
		mAvailableUnequip = false;
		Collider kContainerBox = InventoryUI.Instance.MainPanel.GetComponent<Collider>();
		if(kContainerBox == null)
			return;

		kContainerBox.enabled = true;

		RaycastHit kHit;
		Ray ray = Singleton<UIMng>.Instance.UICamera.ScreenPointToRay(Input.mousePosition);
		if(kContainerBox.Raycast(ray, out kHit, 100))
		{
			mAvailableUnequip = true;
			return;
		}
	}

	protected override void Update()
	{
		if(mIsPressed)
		{
			if(mVitality == false)
			{
				Vector3 pos = Input.mousePosition;
				// A drag starts only after the pointer moves left by more than 7% of the screen
				// width, such as 89.6 pixels on a 1280-wide screen; the drag panel contents are
				// then switched off.
				if(mStartPos.x - pos.x > Screen.width * 0.07f)
				{
					mVitality = true;
					mDelta = pos;

					UIDragPanelContents pDragPanelContents = SundriesFunc.GetComponent<UIDragPanelContents>(gameObject);
					if(pDragPanelContents != null)
					{
						pDragPanelContents.enabled = false;
						pDragPanelContents.draggablePanel.RestrictWithinBounds(false);
					}
				}
			}
			if(mVitality)
			{
				Drag(Input.mousePosition - mDelta);
				mDelta = Input.mousePosition;
			}
		}
		if(mAlphaDelta > 0)
		{
			// Falls by 3 per second, so a full fade takes a third of a second; the widget fades in
			// when no drop animation is running and fades out during one.
			mAlphaDelta -= Time.deltaTime * 3;
			if(mAlphaDelta < 0)
				mAlphaDelta = 0;
			if(mWidget)
			{
				if(mDestroyDelta == 0)
					mWidget.color = mOrigWidget.color * (1 - mAlphaDelta);
				else
					mWidget.color = mOrigWidget.color * mAlphaDelta;
			}
		}
		if(mDragInst != null && mDestroyDelta > 0)
		{
			// The dragged copy moves toward mDragPos as mDestroyDelta falls to 0, and is then
			// destroyed.
			mDestroyDelta -= Time.deltaTime * 3;
			mDragInst.transform.localPosition = Vector3.Lerp(mDragPos, mDropPos, mDestroyDelta);
			if(mDestroyDelta < 0)
			{
				mDestroyDelta = 0;
				Destroy(mDragInst);
				mDragInst = null;
			}
		}
	}
}
