using UnityEngine;

/// <summary>
/// The casting table of the smith (the village menu's Cast button, beside the inventory): an item
/// of the inventory dropped on its slot (InvenDragDrop) is set on it and its enchant opens
/// (EnchantUI), with the cost that DnEnchantItem works out for it.
/// </summary>
public class CastUI : MonoBehaviour
{
	public static CastUI Instance = null;

	GameObject mgoSlot;
	UISprite mSprIcon;
	DnItem mItem;

	void Awake()
	{
		mgoSlot = SundriesFunc.FindChildObject( gameObject, "ItemSlot" );
		if( null != mgoSlot )
			mSprIcon = SundriesFunc.GetComponentInChildren<UISprite>( mgoSlot, "Icon", true );

		Instance = this;
	}

	public void Open()
	{
		DnGUITools.SetActive( gameObject, true );
		ClearSlot();
	}

	public void Close()
	{
		ClearSlot();
		if( null != EnchantUI.Instance && DnGUITools.IsActive( EnchantUI.Instance.gameObject ) )
			EnchantUI.Instance.Close();
		DnGUITools.SetActive( gameObject, false );
	}

	void OnClose()
	{
		Close();
	}

	void ClearSlot()
	{
		mItem = null;
		if( null != mSprIcon )
			mSprIcon.enabled = false;
	}

	// Whether the pointer is over the table.
	public bool CheckUICollider()
	{
		UIPanel panel = SundriesFunc.GetComponentInChildren<UIPanel>( gameObject, "Panel" );
		if( null == panel )
			return false;
		Collider col = SundriesFunc.GetComponent<Collider>( panel.gameObject );
		if( null == col )
			return false;

		Ray inputRay = MonoSingleton<UIManager>.instance.UICamera.ScreenPointToRay( Input.mousePosition );
		RaycastHit hitInfo;
		return col.Raycast( inputRay, out hitInfo, 100f );
	}

	/// <summary>
	/// Sets a dropped item on the slot and opens its enchant. vDragPos is where the dragged icon
	/// goes back to: the slot, in the space of the UI camera (zero when the item is not taken).
	/// </summary>
	public bool SetInvenItem( DnItem item, out Vector3 vDragPos )
	{
		vDragPos = Vector3.zero;
		if( null == item )
			return false;

		mItem = item;
		if( null != mSprIcon )
		{
			mSprIcon.atlas = DnGUITools.GetUIAtlas( item.m_szAtlasName );
			SundriesFunc.ChangeSpriteIcon( mSprIcon, item.m_IconName, 0f, true );
			mSprIcon.enabled = true;
		}

		if( null != mgoSlot )
			vDragPos = MonoSingleton<UIManager>.instance.UICamera.transform.InverseTransformPoint( mgoSlot.transform.position );

		Singleton<DnEnchantItem>.Instance.SetItem( item );
		if( null != EnchantUI.Instance )
		{
			EnchantUI.Instance.Open();
			EnchantUI.Instance.SetItem( item );
		}
		return true;
	}
}
