/*
 * Handles dragging a shop item onto the house. Starting a drag puts the house into the edit mode
 * for decorations or paint. Dropping raycasts from the mouse to apply the item, plays a select
 * effect when applyItem is set and destroys the dragged copy.
 */
using UnityEngine;

class CashDragDrop : DragDropBase
{
	private CashItemItem mCashItem;
	
	protected override void Start()
	{
		base.Start();
		mCashItem = SundriesFunc.GetComponent<CashItemItem>(gameObject);
	}
	
	public override void Drag( Vector2 delta )
	{
		base.Drag(delta);
	}
	
	public override void DragStart()
	{
		// Decorations enter edit mode with their group ID, while paint uses false and -1.
		switch (mCashItem.item.category)
		{
		case DnShop_Common.Category.Deco:
			mCashItem.houseBase.ToggleEditMode(true, ((CashTask.DecoCashItemInfo)mCashItem.item).groupID);
			break;
		case DnShop_Common.Category.Paint:
			mCashItem.houseBase.ToggleEditMode(false, -1);
			break;
		}
		
		DnObjectCheckBox objChecked = 	GetComponent<DnObjectCheckBox>();
		// A disabled check box is switched to selected when the drag begins.
		if( objChecked != null && objChecked.CheckState == DnObjectCheckBox.ECheckState.eDisable )
		{
			objChecked.CheckState = DnObjectCheckBox.ECheckState.eSelect;
		}
	}
	
	public override void Drop()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		bool applyItem = false;
		
		switch (mCashItem.item.category)
		{
		case DnShop_Common.Category.Deco:
			int decoIdx = mCashItem.houseBase.RaycastDeco(ray);
			// A result of -1 means the ray hit no decoration slot, so nothing is attached.
			if (decoIdx != -1)
			{
				mCashItem.houseBase.AttachDeco(false, decoIdx, mCashItem.item.targetItemID, true);
				HouseDecoButtonUI.Instance.UpdatePreviewPrice();
				applyItem = true;
			}
			
			break;
		case DnShop_Common.Category.Paint:
			if (!Task<PlayerTask>.Instance.Inventory.IsEnoughGold(mCashItem.item.nGold))
			{
				LineMessage.Show(Singleton<UIStringMng>.Instance.GetString(4733), 3.0f, null);
				applyItem = true;
				break;
			}
            
				if (mCashItem.houseBase.RaycastPaint(ray))
				{
					mCashItem.houseBase.ChangePaint(0, ((CashTask.PaintCashItemInfo)mCashItem.item).targetItemID);
					applyItem = true;
				}
			break;
		}
		
		// 아이템 사용시 이펙트 재생
		if (applyItem)
		{
			// The effect is placed at the mouse position in UI camera space and moved to the gui
			// layer.
			Vector3 effectPos = MonoSingleton<UIManager>.instance.UICamera.ScreenToWorldPoint(Input.mousePosition);
			
			GameObject effect =	Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select/village_select_effect01_prefab");
			GameObject temp = SundriesFunc.Instantiate(effect, effectPos, Quaternion.identity);
			SundriesFunc.ChangeLayer(temp, "gui");
		}
		
		base.Drop();
		DestroyDragItem(applyItem);
	}
}
