/*
 * Popup for one star-reward tier of a theme. It shows a title with the required star count, the
 * reward as an item widget or as a wealth icon with an amount, and either a claim button or a
 * received label. Open stores the theme and the 1-based tier and calls Set. Set reads that tier's
 * table fields, asks DungeonTask for the claim state and current count, and moves the panel to
 * that tier's anchor. GetReward sends the claim request, and ResGetItem takes the result and
 * redraws the button only on success.
 */
using UnityEngine;

public class ThemeGroupStarRewardInfo : MonoBehaviour {
	private THtheme theme;

	private UILabel titleLabel;
	private UILabel itemNameLabel;
	private UILabel gotLabel;
	private UISprite rewardSprite;

	private ItemUI itemUI;

	private GameObject rewardObj;
	private GameObject buttonObj;
	private UIImageButton imgBtn;
	private BoxCollider btnCol;
	private UISprite btnBackSprite;
	/// <summary>
	/// Anchors for tiers 1..3, read from RewardPos01..03 in Awake and indexed with rewardIndex-1.
	/// </summary>
	private Vector3[] pos= new Vector3[3];

	/// <summary>
	/// Worked out in Set: not yet claimed and the current count is at or above the tier's
	/// threshold.
	/// </summary>
	private bool canIGetReward;
	private bool isGet;

	private int rewardIndex;

	private void Awake()
	{
		// The ItemUI prefab is instanced once under ItemParent and reused for every tier.
		GameObject obj = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/ItemUI" );

		rewardObj = SundriesFunc.FindChildObject( gameObject, "Reward" );
		GameObject pos = SundriesFunc.FindChildObject( rewardObj, "ItemParent" );

		itemUI = NGUITools.AddChild( pos, obj ).GetComponent<ItemUI>();

		titleLabel = SundriesFunc.GetComponentInChildren<UILabel>( rewardObj, "Title" );
		itemNameLabel = SundriesFunc.GetComponentInChildren<UILabel>( rewardObj, "ItemName" );
		
		buttonObj = SundriesFunc.FindChildObject( rewardObj, "Button" );
		gotLabel = SundriesFunc.GetComponentInChildren<UILabel>( rewardObj, "GotLabel" );
		rewardSprite = SundriesFunc.GetComponentInChildren<UISprite>( rewardObj, "RewardSprite" );
		
		imgBtn = buttonObj.GetComponent<UIImageButton>();
		btnCol = buttonObj.GetComponent<BoxCollider>();
		btnBackSprite = SundriesFunc.GetComponentInChildren<UISprite>( buttonObj, "Background" );

		this.canIGetReward = false;
		this.isGet = false;
		this.rewardIndex = 0;

		for( int i = 0; i < 3; i++ ) {
			this.pos[i] = SundriesFunc.FindChildObject( gameObject, string.Format("RewardPos0{0}", (i+1)) ).transform.localPosition;
		}
	}

	public void Open( THtheme getTHTheme, int index )
	{
		SetActive( true );
		theme = getTHTheme;
		rewardIndex = index;
		Set();
	}

	public void Refrash()
	{
		Set();
	}

	/// <summary>
	/// Needs Open to have set theme and a tier from 1 to 3, since pos is indexed with
	/// rewardIndex-1.
	/// </summary>
	private void Set()
	{
		//item
		int itemId = 0;
		int count = 0;
		int limitedCount = 0;
		WealthType wealthType = WealthType.NONE;

		switch( rewardIndex )
		{
		case 1:
			wealthType = (WealthType)theme._Item1Type;
			itemId = theme._ThemeFixedItem1ID;
			limitedCount = theme._LimitedStarItem1;
			count = theme._AmountItem1;
			break;
		case 2:
			wealthType = (WealthType)theme._Item2Type;
			itemId = theme._ThemeFixedItem2ID;
			limitedCount = theme._LimitedStarItem2;
			count = theme._AmountItem2;
			break;
		case 3:
			wealthType = (WealthType)theme._Item3Type;
			itemId = theme._ThemeFixedItem3ID;
			limitedCount = theme._LimitedStarItem3;
			count = theme._AmountItem3;
			break;
		}

		//Title
		this.titleLabel.text = Singleton<UIStringMng>.Instance.GetStringFormat( 11497, limitedCount );

		//GetInfo
		isGet = Task<DungeonTask>.Instance.IsGetThemeRankReward( theme.TableID, rewardIndex );
		int curRank = Task<DungeonTask>.Instance.GetThemeGroupClearRankCount( theme.TableID );
		
		// Example: with a threshold of 20 and a count of 25 it is true if unclaimed; with a count
		// of 15 it is false.
		canIGetReward = !isGet && ( limitedCount <= curRank );

		//Sprite
		ItemSet( wealthType, itemId, count );

		//Button
		ButtonSet();

		//Setting Pos
		rewardObj.transform.localPosition = pos[rewardIndex-1];
	}

	/// <summary>
	/// ITEM shows the item widget and its table name, leaving the labels as they were if the item
	/// is not found. Other types show the sprite and the amount with thousands separators, e.g.
	/// 12500 becomes "12,500". Only the four listed types change the icon.
	/// </summary>
	private void ItemSet( WealthType wealthType, int itemID, int itemCount )
	{
		if( wealthType == WealthType.ITEM )
		{
			SetRewadActive( true, false );

			THitem item = Singleton<DnTableMng>.Instance.GetItem<THitem>(itemID);
			if ( item != null )
			{
				itemUI.SetItem( item );
				itemNameLabel.text = Singleton<UIStringMng>.Instance.GetString( item._Name );
			}
		}
		else
		{
			SetRewadActive( false, true );

			itemNameLabel.text = string.Format("{0:#,0}", itemCount);

			switch( wealthType )
			{
			case WealthType.Gold:
				SundriesFunc.ChangeSpriteIcon(rewardSprite, DnGameAttribute.GetWealthTypeIconName( WealthType.Gold ) );
				break;
			case WealthType.Cash:
				SundriesFunc.ChangeSpriteIcon(rewardSprite, DnGameAttribute.GetWealthTypeIconName( WealthType.Cash ) );
				break;
			case WealthType.Key:
				SundriesFunc.ChangeSpriteIcon(rewardSprite, DnGameAttribute.GetWealthTypeIconName( WealthType.Key ) );
				break;
			case WealthType.Star:
				SundriesFunc.ChangeSpriteIcon(rewardSprite, DnGameAttribute.GetWealthTypeIconName( WealthType.Star ) );
				break;
			}
		}
	}

	private void SetRewadActive( bool itemActive, bool rewardSpriteActive )
	{
		itemUI.gameObject.SetActive( itemActive );
		rewardSprite.enabled = rewardSpriteActive;
	}

	/// <summary>
	/// When claimable, the button looks normal and turns to the _T sprite when pressed. Otherwise
	/// every state uses the _T sprite. Once claimed, the button is hidden and the received label is
	/// shown.
	/// </summary>
	public void ButtonSet()
	{
		if( isGet == true )
		{
			gotLabel.text = Singleton<UIStringMng>.Instance.GetString(7441);
		}
		else if( canIGetReward == true )
		{
			this.btnBackSprite.spriteName = "common_ListButton_N";
			this.imgBtn.normalSprite = "common_ListButton_N";
			this.imgBtn.hoverSprite = "common_ListButton_N";
			this.imgBtn.pressedSprite = "common_ListButton_T";
			this.imgBtn.disabledSprite = "common_ListButton_T";
		}
		else
		{
			this.btnBackSprite.spriteName = "common_ListButton_T";
			this.imgBtn.normalSprite = "common_ListButton_T";
			this.imgBtn.hoverSprite = "common_ListButton_T";
			this.imgBtn.pressedSprite = "common_ListButton_T";
			this.imgBtn.disabledSprite = "common_ListButton_T";
		}
		
		buttonObj.SetActive( !isGet );
		gotLabel.enabled = isGet;
	}

	/// <summary>
	/// A failed result sets isGet to false but leaves the button unchanged.
	/// </summary>
	public void ResGetItem( bool isSuccess )
	{
		// isGet becomes true only when isSuccess is true.
		isGet = isSuccess;

		if( isGet == true )
		{
			ButtonSet();
		}
	}

	public void OnClose()
	{
		SetActive( false );	
	}

	private void SetActive( bool isActive )
	{
		gameObject.SetActive( isActive );
	}

	private void GetReward( GameObject gameObject )
	{
		// The tier is narrowed to a byte for the request.
		Task<DungeonTask>.Instance.OnReq_DungeonThemeItem( theme.TableID, (byte)rewardIndex );
	}

}
