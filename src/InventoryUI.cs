using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bag tab of the character window (CharacterUI): a slot for every item of the bag, the bag's
/// fill and the item detail panel, which a drag or an equip hides. Dropping a worn
/// item on the main panel takes it off (ItemSlotDragDrop).
/// </summary>
public class InventoryUI : MonoBehaviour
{
	private static InventoryUI m_Instance;

	public static string _MY_NAME = "InventoryUI";

	/// <summary>
	/// Asking for the instance while none exists has UIMng load the window deactivated; Awake then
	/// sets it.
	/// </summary>
	public static InventoryUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			return m_Instance;
		}
	}

	// The panel the bag's slots lie on.
	public GameObject MainPanel { get; private set; }

	private GameObject mInvenItemObj;
	private UIGrid mGrid;
	private UILabel mInvenCount;
	private GameObject mTitle;
	private ItemDetailInfo mItemDetailInfo;

	void Awake()
	{
		m_Instance = this;

		mInvenItemObj = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/InvenItem" );
		MainPanel = SundriesFunc.FindChildObject( gameObject, "MainPanel" );
		if( MainPanel == null )
			MainPanel = gameObject;
		mGrid = SundriesFunc.GetComponentInChildren<UIGrid>( gameObject, "UIGrid", true );
		mInvenCount = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "InvenCountLabel", true );
		mTitle = SundriesFunc.FindChildObject( gameObject, "Title" );
		mItemDetailInfo = SundriesFunc.GetComponentInChildren<ItemDetailInfo>( gameObject, "ItemDetailInfo", true );
	}

	void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}

	void OnEnable()
	{
		EtMessenger.AddListener( "HideItemDetailInfo", OnHideItemDetailInfo );
		EtMessenger<DnItem>.AddListener( "EquipDragItem", OnEquipDragItem );
		EtMessenger.AddListener( "RefreshInvenCount", Refresh );
	}

	void OnDisable()
	{
		EtMessenger.RemoveListener( "HideItemDetailInfo", OnHideItemDetailInfo );
		EtMessenger<DnItem>.RemoveListener( "EquipDragItem", OnEquipDragItem );
		EtMessenger.RemoveListener( "RefreshInvenCount", Refresh );
	}

	// An item dropped on the player, or the detail panel's equip button: the player puts it on.
	private void OnEquipDragItem( DnItem kItem )
	{
		if( kItem != null && DnActor.s_LocalActor != null )
			DnActor.s_LocalActor.CmdChangeItem( kItem, null );
	}

	public void Open( bool bEnableTitle = true )
	{
		DnGUITools.SetActiveSelf( gameObject, true );
		if( mTitle != null )
			mTitle.SetActive( bEnableTitle );

		OnHideItemDetailInfo();
		Refresh();
	}

	public void Close()
	{
		OnHideItemDetailInfo();
		DnGUITools.SetActiveSelf( gameObject, false );
	}

	/// <summary>
	/// Lays out a slot for every item of the bag and the empty places up to its size, again when
	/// the bag changes.
	/// </summary>
	private void Refresh()
	{
		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;

		if( mInvenCount != null )
			mInvenCount.text = string.Format( "{0}/{1}", kInventory.CurrentInventoryCount, kInventory.MaxInventoryCount );

		if( mGrid == null || mInvenItemObj == null )
			return;

		DnGUITools.ClearChildren( mGrid.gameObject );

		List<DnItem> listItem = kInventory.GetList();
		for( int i = 0; i < Mathf.Max( listItem.Count, kInventory.MaxInventoryCount ); ++i )
		{
			GameObject obj = DnGUITools.AddChildItem( mGrid.gameObject, mInvenItemObj );
			InvenItem kInvenItem = obj != null ? SundriesFunc.GetComponent<InvenItem>( obj ) : null;
			if( kInvenItem != null )
				kInvenItem.SetItem( i < listItem.Count ? listItem[i] : null, CharInfoUI.UI_TYPE.UI_TYPE_INVEN );
		}
		mGrid.Reposition();
	}

	public void OnHideItemDetailInfo()
	{
		if( mItemDetailInfo != null )
			mItemDetailInfo.gameObject.SetActive( false );
	}
}
