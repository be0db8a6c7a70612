/*
 * Lists received items as mini item icons in a draggable grid, with a pickup sound, an optional
 * two-second particle effect and a notice when the inventory is full. Awake caches the grid,
 * panel, icon prefab, label, effect and sound that every Set overload relies on. The array and
 * single-item overloads build a DnItem list and pass it to the list overload, which rebuilds the
 * grid. A single item can be remembered so that OnClose destroys its game object before refreshing
 * the post tab, craft state and, when allowed, achievements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetItemUI : GeneralUI
{
	private const int DranDisEnableCount = 6;

	private UIGrid mGrid;
	private UIDraggablePanel mDragPanel;

	private GameObject mResultItemLoaded;

	private UILabel mInvenFull;

	/// <summary>
	/// Set only when the single-item overload is asked to destroy the item; OnClose destroys its
	/// game object and clears this field.
	/// </summary>
	private DnItem m_kDestoryItem = null;

	//각종 연출용도
	private GameObject mgoEffect = null;
	public AudioClip getSound;

	void Awake()
	{
		mDragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(this.gameObject);
		mGrid = SundriesFunc.GetComponentInChildren<UIGrid>(this.gameObject, "Grid");

		mResultItemLoaded = MonoSingleton<UIManager>.instance.GetCommonUIObj(CommonUIList.ItemObject_Mini);

		mInvenFull = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "InvenFull");
			
		var goSource = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect03_prefab");
		// The effect is created once, parented to this popup on the gui layer and kept hidden
		// until PlayStarEffect shows it.
		mgoEffect = SundriesFunc.Instantiate(goSource) as GameObject;
		if( mgoEffect != null )
		{	
			SundriesFunc.ChangeLayer(mgoEffect, "gui");
			Transform effectTransform = mgoEffect.transform;
			effectTransform.parent = this.transform;
			effectTransform.localPosition = new Vector3(0, 0, -30);
			effectTransform.localRotation = new Quaternion(90, 0, 0, 0);
			effectTransform.localScale = new Vector3(320, 320, 320);
			
			mgoEffect.SetActive(false);
		}	

		getSound = Singleton<EtResMng>.Instance.Load<AudioClip>("Sound/UI/Gacha_get");
	}

	public void Set(DnItemNet[] itemNetList)
	{
		List<DnItem> itemList = new List<DnItem>();
		foreach (DnItemNet netItem	in	itemNetList)
		{
			itemList.Add(DnItem.Create(netItem));
		}
		Set(itemList);
	}

	public void Set(DnItem kItem, bool isEffect = false, bool isDestoryDnItem = false)
	{
		if(isDestoryDnItem == true)
		{
			m_kDestoryItem = kItem;
		}
		List<DnItem> kItemList = new List<DnItem>();
		kItemList.Add( kItem );
		Set(kItemList);
		if(isEffect == true)
		{
			StartCoroutine(PlayStarEffect());
		}
	}

	public void Set(List<DnItem> itemList)
	{
        	//기존 정보를 지워준다
		SundriesFunc.RefreshGridPanel(mGrid, null);
		Singleton<EtSoundMng>.Instance.PlaySound2D(getSound);
		foreach (DnItem item in itemList)
		{
            
			GameObject resultItem = NGUITools.AddChild(mGrid.gameObject, mResultItemLoaded);
			
			// Each icon forwards drags to the panel above the grid, so the list scrolls when
			// dragged from an item.
			resultItem.AddComponent<UIDragPanelContents>().draggablePanel = mGrid.transform.parent.GetComponent<UIDraggablePanel>();
			
			resultItem.transform.localScale = mResultItemLoaded.transform.localScale;
            
			ItemObject_Mini itemObj = SundriesFunc.GetComponent<ItemObject_Mini>(resultItem);
			if ( itemObj ) {
				itemObj.SetDnItem(item);
			}
		}

		int childCount = mGrid.transform.childCount;

		Vector3 pos	=	mGrid.transform.localPosition;
		// Up to five items are centred by moving left 41 per extra item; from six on the offset
		// stays at -205, the five-item value. Three items give -(3-1)*41 = -82.
		pos.x		=	childCount < 6 ? -(childCount - 1) * 41 : -205;

		mGrid.transform.localPosition = pos;

		mGrid.cellWidth = 89;
        mGrid.Reposition();
		ResetDragPanel();

		if(Task<PlayerTask>.Instance.Inventory.IsInventoryFull == true)
		{
			mInvenFull.gameObject.SetActive(true);
		}
		else
		{
			mInvenFull.gameObject.SetActive(false);
		}
	}

	public override void OnClose()
	{
		ResetDragPanel();
		mDragPanel.ResetPosition();
		
		if(m_kDestoryItem != null)
		{
			DestroyObject(m_kDestoryItem.gameObject);
			m_kDestoryItem = null;
		}
		PostUI.Instance.RefreshCurTap();

		ItemTask itemTask = Task<ItemTask>.Instance;
		itemTask.ReqIsCraftItem();

		//퀘스트UI가 없어졌을때만 달성도 갱신
		if( !MonoSingleton<UIManager>.instance.IsActiveUI(UIList.Mission_FrameUI) && !MonoSingleton<UIManager>.instance.IsActiveUI(UIList.PostUI))
		{
			AchievementTask Task = Task<AchievementTask>.Instance;
			Task.RequestReadAchievement();	
		}

		base.OnClose();
	}

	private void	ResetDragPanel()
	{
		mDragPanel.enabled = true;
		// Puts the panel back at its origin and recentres the clip area while keeping its z, width
		// and height, so a scrolled list starts from the left again.
		mDragPanel.transform.localPosition	=	new Vector3(	0,
																0,
																mDragPanel.transform.localPosition.z);

		mDragPanel.GetComponent<UIPanel>().clipRange = new Vector4(
			0,
			0,
			mDragPanel.GetComponent<UIPanel>().clipRange.z,
			mDragPanel.GetComponent<UIPanel>().clipRange.w);
	}
	
	IEnumerator PlayStarEffect()
	{
		mgoEffect.SetActive(true);
		yield return new WaitForSeconds(2);
		
		mgoEffect.SetActive(false);
	}
}
