/*
 * Handles dragging an inventory item. DragStart selects its checkbox and caches the item. Drag
 * casts a ray from the main camera through the mouse onto the local player's collider to decide
 * whether a drop would equip it. Drop routes the item to the cast UI, the exchange sell UI, or the
 * equip broadcast, then destroys the drag visual and clears the cached item and equip flag.
 */
using UnityEngine;

public class InvenDragDrop : DragDropBase
{
	private bool	mAvailableEquip	= false;
	private bool	mEquipedItem	= false;

	private DnItem		mItem;

	public void SetEquipedItem()
	{
		mEquipedItem = true;
	}

	public override void Drag(Vector2 delta)
	{
		base.Drag(delta);
		EtMessenger.Broadcast("HideItemDetailInfo");
		// The sell/search area is shown while dragging and hidden again at the end of Drop.
		EtMessenger<bool>.Broadcast("OnActiveSellOrSearch", true);
		FindColliderCharacter();

		if ( !mAvailableEquip )
		{
			FindColliderSlot();
		}
	}

	public override void DragStart()
	{
		DnObjectCheckBox checkbox = SundriesFunc.GetComponent<DnObjectCheckBox>( gameObject );
		if ( checkbox )
		{
 			if ( !checkbox.IsChecked() )
			{
				checkbox.CheckState = DnObjectCheckBox.ECheckState.eSelect;
			}
		}

		InvenItem invenItem = SundriesFunc.GetComponent<InvenItem>(gameObject);
		if (invenItem != null)
		{
			mItem = invenItem.GetItem();
		}
	}

	public override void Drop()
	{
		base.Drop();
		bool bEquip = false;

		bool bCastUI = false;
		bool bCashGold = false;

		// UI의 크기 콜라이드를 통해서 장착인지 팔기인지 결정을 짓는다.
		if (null != CastUI.Instance && CastUI.Instance.gameObject.active && CastUI.Instance.CheckUICollider())
		{
			Vector3 vDragPos;
			// A zero vector from SetInvenItem keeps the current drag position.
			bCastUI = CastUI.Instance.SetInvenItem(mItem, out vDragPos);
			if (Vector3.zero != vDragPos)
				mDragPos = vDragPos;

			
		}
		else if (null != ExchangeSellUI.Instance && ExchangeSellUI.Instance.gameObject.active && ExchangeSellUI.Instance.CheckUICollider())
		{
			ExchangeSellUI.Instance.SendMessage("OnRegisterItem", mItem, SendMessageOptions.DontRequireReceiver);
			bEquip = true;
		}
		else
		{
			// Items already flagged as equipped are not equipped again by dropping them on the
			// character.
			if (mAvailableEquip && ! mEquipedItem )
			{
				EtMessenger<DnItem>.Broadcast("EquipDragItem", mItem);
				bEquip = true;
				bCashGold = true;
			}

			if (bCashGold)
			{
				// The effect spawns at the mouse position converted through the UI camera and is
				// moved to the gui layer.
				Vector3 up = Singleton<UIMng>.Instance.UICamera.ScreenToWorldPoint(Input.mousePosition);
				GameObject prefab = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select/village_select_effect01_prefab", false);
				GameObject pChildren = SundriesFunc.Instantiate(prefab, up, Quaternion.identity) as GameObject;
				SundriesFunc.ChangeLayer(pChildren, "gui");
			}
		}

		// bEquip is passed to the base class; only the exchange and equip paths set it.
		DestroyDragItem(bEquip);
		mAvailableEquip		= false;
		mItem				= null;

		EtMessenger<bool>.Broadcast("OnActiveSellOrSearch", false);
	}

	void FindColliderCharacter()
	{
		RaycastHit hit;
		Ray ray	= UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
		// The ray reaches 100 units. A miss clears the flag, so it reflects only the latest drag
		// frame.
		if (DnActor.s_LocalActor.gameObject.GetComponent<Collider>().Raycast(ray, out hit, 100f))
		{
			mAvailableEquip = true;
		}
		else
		{
			mAvailableEquip = false;
		}
	}
	
	void FindColliderSlot()
	{
		if ( mItem == null )
			return;
	}
}
