/*
 * Shows an actor's equipped items in a set of slots placed over that actor on screen. Open stores
 * the actor and shows the panel. Update places the panel once per Open and then refreshes the
 * weapon and five body-part slots every frame. OnEnable and OnDisable manage mCurrSlotType, with
 * _MaxCount meaning that no slot type is set.
 */
using UnityEngine;

public class CharacterItemSlotUI : MonoBehaviour
{
	public static CharacterItemSlotUI	Instance = null;
	
	ItemSlotUI[]						mItemSlot = new ItemSlotUI[(int)ItemSlotUI.SlotType._MaxCount];
	
	DnActor								mActor;
	
	UIPanel								mPanel;
	UIImageButton						mShowAll;
	
	public ItemSlotUI.SlotType			mCurrSlotType = ItemSlotUI.SlotType._MaxCount;
	
	bool								positionUpdate = false;
	
	public DnActor GetCurrentActor()
	{
		return mActor;		
	}
	
	public void Open(DnActor actor)
	{
		
		// The panel will not open while CastUI is active, and a null actor is ignored. In both
		// cases the previous state is kept.
		if (null != CastUI.Instance && DnGUITools.IsActive(CastUI.Instance.gameObject))
		{
			return;
		}
		
		if (null == actor)
		{
			return;
		}
		
		mActor = actor;
		DnGUITools.SetActive(gameObject, true);
		DnGUITools.SetActive(mShowAll.gameObject, false);
		
		// Clearing the flag makes Update place the panel over the new actor again.
		positionUpdate = false;
	}
	
	
	public void Close()
	{
		DnGUITools.SetActive(gameObject, false);
	}
	
	void Awake()
	{
		for (int i = 0; i < mItemSlot.Length; i++)
		{
			// Each slot is found by its enum name, so child objects must be named "ItemSlot" plus
			// the SlotType name, one for each index below _MaxCount.
			mItemSlot[i] = SundriesFunc.GetComponentInChildren<ItemSlotUI>(gameObject, "ItemSlot" + System.Enum.GetName(typeof(ItemSlotUI.SlotType), i));
		}
		
		mPanel = SundriesFunc.GetComponentInChildren<UIPanel>(gameObject, "Panel");
		mShowAll = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "ShowAll");
		
		DnGUITools.SetActiveEnabled(mShowAll.gameObject, false, true, false);
		
		mCurrSlotType = ItemSlotUI.SlotType._Weapon;
		
		Instance = this;
	}
	
	void Update()
	{
		if (mActor)
		{
			if (false == positionUpdate)
			{
				Vector3 screenPosition = Camera.main.WorldToScreenPoint(mActor.transform.position);
				
				// Screen coordinates start at the bottom-left corner, while the panel's local
				// position is measured from the screen center. For example, on a 1920x1080 screen
				// an actor drawn at (1200, 700) gives a panel position of (240, 160).
				screenPosition.x -= Screen.width / 2.0f;
				screenPosition.y -= Screen.height / 2.0f;
				
				mPanel.transform.localPosition = screenPosition;
				
				positionUpdate = true;
			}
						
			// The slots are refilled every frame, so equipment changes on the actor show up
			// without reopening the panel.
			mItemSlot[(int)ItemSlotUI.SlotType._Weapon].SetItem(mActor.Weapon, mActor);
			
			mItemSlot[(int)ItemSlotUI.SlotType._Helmet].SetItem(mActor.PartsBody.GetParts(DnItem.ItemSubType._Helmet), mActor);
			mItemSlot[(int)ItemSlotUI.SlotType._Hat].SetItem(mActor.PartsBody.GetParts(DnItem.ItemSubType._Hat), mActor);
			
			mItemSlot[(int)ItemSlotUI.SlotType._Armor].SetItem(mActor.PartsBody.GetParts(DnItem.ItemSubType._Armor), mActor);
			mItemSlot[(int)ItemSlotUI.SlotType._Mask].SetItem(mActor.PartsBody.GetParts(DnItem.ItemSubType._Mask), mActor);
			mItemSlot[(int)ItemSlotUI.SlotType._Back].SetItem(mActor.PartsBody.GetParts(DnItem.ItemSubType._Back), mActor);
		}
	}
	
	void OnEnable()
	{
		// When enabled with no actor set, the panel closes itself right away.
		if (null == mActor)
		{
			Close();
			return;
		}
		
		if (mCurrSlotType != ItemSlotUI.SlotType._MaxCount)
		{
			ShowItemSlot(mCurrSlotType);
		}

	}
	
	void OnDisable()
	{
		// Resetting to _MaxCount means the next OnEnable skips ShowItemSlot unless a type is set
		// again.
		mCurrSlotType = ItemSlotUI.SlotType._MaxCount;
	}
	
	public void ShowItemSlot(ItemSlotUI.SlotType type)
	{
	}
	
	public void OnShowAll()
	{
		for (int i = 0; i < mItemSlot.Length; i++)
		{
			DnGUITools.SetActive(mItemSlot[i].gameObject, true);
		}
		
		DnGUITools.SetActive(mShowAll.gameObject, false);
	}
}
