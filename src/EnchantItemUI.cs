/*
 * Shows one item slot: icon, grade frame and background, set marker, enchant-level badge and max
 * marker. Awake finds the children by name, SetItem fills them, and SetEnchat updates the badge
 * alone. A click opens the item info panel with the item and the worn item that GetParts returns
 * for it.
 */
using UnityEngine;
using Protocol;

public class EnchantItemUI : MonoBehaviour
{
	private DnItem mItem;
	public UISprite mIcon;
	public UISlicedSprite mIconBack;
	
	public UISprite mBackImage;

	private UILabel mEnchantLabel;
	private UISprite mEnchantBG;
	private UISprite mMaxEnchant;
	public UISprite mSetIcon;

	void Awake()
	{
		mIcon            = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "Icon", true );
		mIconBack        = SundriesFunc.GetComponentInChildren< UISlicedSprite >( gameObject, "IconBack", true );
		mBackImage       = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "InvenItemBG", true );
		mEnchantLabel    = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "EnchantLabel", true );
		mEnchantBG       = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "EnchantBG", true );
		mMaxEnchant      = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "MaxIcon", true );
		mSetIcon         = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "SetIcon", true );
	}

	public DnItem GetItem()
	{
		return mItem;
	}

	// UI갱신 ============================================================================

	public void SetItem( DnItem item )
	{
		// A null item hides the slot but keeps the previous mItem.
		if( item == null )
		{
			gameObject.SetActive( false );
			return;
		}
		gameObject.SetActive( true );

		mItem = item;
		mIcon.atlas = DnGUITools.GetUIAtlas( item.m_szAtlasName );
		mIcon.spriteName = item.m_IconName;

		// The set marker is shown only for a nonzero set ID.
		if( mItem.m_SetId != 0 )
		{
			if( mSetIcon )
				mSetIcon.gameObject.SetActive( true );
		}
		else
		{
			if( mSetIcon )
				mSetIcon.gameObject.SetActive( false );
		}

		// Costumes use fixed sprites; other types pick frame and background by grade.
		if( item.m_ItemType == DnItem.ItemType._Costume )
		{
			mIconBack.spriteName = "Item_ListIcon_06";
			mBackImage.spriteName = "Item_ListBox_Costume";
		}
		else
		{
			mIconBack.spriteName = DnGameAttribute.GetItemGradeColorSprite( item.m_ItemGrade );
			mBackImage.spriteName = DnGameAttribute.GetItemGradeBGColorSprite( item.m_ItemGrade );
		}

		SetEnchat( item.EnchantCount );

		if( item.IsEnchantMax() )
		{
			mMaxEnchant.enabled = true;
		}
		else
		{
			mMaxEnchant.enabled = false;
		}
	}

	public void SetEnchat( int lv )
	{
		// Level 0 hides the badge; otherwise it reads "+lv", e.g. "+3".
		if( lv == 0 )
		{
			mEnchantLabel.gameObject.SetActive( false );
			mEnchantBG.gameObject.SetActive( false );
		}
		else
		{
			mEnchantLabel.text = string.Format( "+{0}", lv );

			mEnchantBG.gameObject.SetActive( true );
			mEnchantLabel.gameObject.SetActive( true );
		}

		// The max marker follows the stored item, not the level argument.
		if( mItem != null && mItem.IsEnchantMax() )
		{
			mMaxEnchant.enabled = true;
		}
		else
		{
			mMaxEnchant.enabled = false;
		}
	}

	void OnClick()
	{
		// Without an item, the click does nothing.
		if( mItem == null )
		{
			return;
		}

		DnItem wearItem = DnActor.s_LocalActor.PartsBody.GetParts( mItem );
		ItemInfoUI.Instance.Open( wearItem, mItem, true );
	}
}
