/*
 * One row of an item ranking list. SetInfo fills the rank, icon, grade colour, class and item
 * name, then requests the owner's account info. Update polls the cache each frame until a nickname
 * arrives. The row owns the item passed in and destroys it when disabled. Selecting the row
 * reveals detail panels, and their buttons open the owner's profile or the item view.
 */
using UnityEngine;

class ItemRankingItem : MonoBehaviour
{
	private	UILabel				itemRank;
	private	UISprite			itemIcon;
	private	UISprite			iconBack;
	private	UILabel				itemJob;
	private	UILabel				itemName;
	private	UITexture			profileImage;
	private	UILabel				accountName;
    private GameObject			selectRoot;

	private long				accountUniqueID;
	
	private DnItem				mItem;
	
	private bool				isCurrentRank;

	private GameObject			accountDetailObject;
	private GameObject			itemDetailObject;

	void Awake()
	{
		itemRank				= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Rank");
		itemIcon				= SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon");
		iconBack				= SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "IconBack");
		itemJob					= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "job");
		itemName				= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ItemName");
		profileImage			= SundriesFunc.GetComponentInChildren<UITexture>(gameObject, "RefImage");
		accountName				= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "AccountName");
		selectRoot				= SundriesFunc.FindChildObject(gameObject, "Select2");

		accountDetailObject		= SundriesFunc.FindChildObject(gameObject, "Account");
		itemDetailObject		= SundriesFunc.FindChildObject(gameObject, "Item");

		// Both detail panels start hidden until the row is selected.
		accountDetailObject.SetActiveRecursively(false);
		itemDetailObject.SetActiveRecursively(false);

	}

	public void SetInfo( int rank, DnItem item, long accountUnique, bool currentRank = false )
	{
		isCurrentRank = currentRank;
		
		accountUniqueID		= accountUnique;
		
		mItem				= item;
		
		itemRank.text		= rank.ToString();
		itemIcon.atlas		= DnGUITools.GetUIAtlas( item.m_szAtlasName );
		SundriesFunc.ChangeSpriteIcon( itemIcon, item.m_IconName, 0f, true );
		iconBack.color		= DnGameAttribute.GetItemGradeColor( item.m_ItemGrade );
		
		System.Collections.Generic.List< DnActorState.ActorType > classList						= DnItem.GetPermitClass( item.m_nClassID );
		// Shows only the first permitted class, so the list must not be empty.
		itemJob.text		= DnGameAttribute.ActorType2String( classList[0] );
		itemName.text		= item.m_szItemName;
		itemName.color		= DnGameAttribute.GetItemGradeColor( item.m_ItemGrade );
		
		selectRoot.SetActiveRecursively( currentRank );
		
		Task<SocialTask>.Instance.RequestAccountInfo( accountUnique );
		// Clearing the name makes Update poll for the account info just requested.
		accountName.text		= string.Empty;
	}
	
	void OnDisable()
	{
		// After destruction the Unity null check on mItem is false, so disabling the row again
		// does not destroy twice.
		if( mItem )
		{
			DestroyImmediate(mItem.gameObject);
		}
	}
	
	private void	Update()
	{
		// Polls every frame while the name is empty, and stops once a non-empty nickname is set.
		if( string.IsNullOrEmpty(accountName.text) == true )
		{
			SocialTask.AccountInfo kAccountInfo	= Task<SocialTask>.Instance.GetAccountInfo( accountUniqueID );
			if( kAccountInfo != null )
			{
				accountName.text				= kAccountInfo.nickName;
			}
		}
	}
	
	private	void	OnClickAccountInfo()
	{
		MushroomFriendUI.Instance.Open( accountUniqueID );
	}
	
	private	void	OnClickItemInfo()
	{
		GetItemUI	getItem = MonoSingleton<UIManager>.instance.OpenUI( UIList.GetItemUI ) as GetItemUI;
		getItem.Set( mItem , false, false );
	}

	// 클릭 했을때의 정보 보여주기
	void OnSelectItem( bool selected )
	{
		// The account panel never opens on the row marked as the current rank.
		accountDetailObject.SetActive( isCurrentRank == true ? false : selected);

		itemDetailObject.SetActive( selected );
	}

}
