/*
 * Draws one cell of the gacha result grid, showing either a table item (grade frame, enchant
 * level, costume mark) or a currency reward (icon plus amount). Init hooks the cell's click to the
 * shop's GachaItemView and then pulls the cell's GachaItemInfo by column and the stored line
 * index, so SetLineIndex must run first. During a shake, the caller drives RefreshRandomIcon,
 * which swaps in random item icons at short random intervals and sometimes attaches a glow effect.
 * InitShake clears that effect and restarts the timer.
 */
using UnityEngine;

public class GachaItem : MonoBehaviour
{
	#region Enum
	#endregion

	#region Inspection
	#endregion

	#region Field
	private int						mLineIndex;		// GachaItemView에서 사용하고 있는 라인 인덱스 위치

	private UISprite				mIcon;			// 가챠 아이템의 아이콘
	private UILabel					itemCount;		// 가챠 아이템의 갯수
	private UISlicedSprite			mIconBack;
	private UILabel					mEnchantLabel;
	private UISprite				mBackImage;

	private UISprite				mCostumeIcon;   // 코스츔 마크

	private UIButtonMessage			mButtonMessage;	// 버튼 메세지 관련


	private float					mShakeTimeLength;
	private float					mShakeTime;
	private GameObject				mShakeEffect;
	/// <summary>
	/// ResetShake draws an index from 0 to 11, so a value of 3 spawns the glow on 3 of 12 draws, a
	/// one-in-four chance.
	/// </summary>
	private int						EFFECT_PROBABILITY = 3;
	/// <summary>
	/// Both objects are refilled on every random refresh, so no new info is built per tick.
	/// </summary>
	private DnItemNet               mRandomItemNet = new DnItemNet();
    private GachaItemInfo           mRandomGachaItemInfo = new GachaItemInfo(); 
    #endregion

    #region Method
    #region Unity
    /// <summary>
    /// Static, so one loaded prefab is shared by every GachaItem; only the first Awake loads it.
    /// </summary>
    private static GameObject       sShakeEffect = null;
    private void Awake()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if ( panel != null )
			Object.Destroy( panel );

		mIcon = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "Icon" );
		itemCount = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "Count" );
		mIcon = SundriesFunc.GetComponentInChildren< UISprite >(gameObject,"Icon");
		mIconBack = SundriesFunc.GetComponentInChildren< UISlicedSprite >(gameObject,"IconBack");
		mEnchantLabel = SundriesFunc.GetComponentInChildren< UILabel >(gameObject,"EnchantLabel");
		mBackImage = SundriesFunc.GetComponentInChildren< UISprite >(gameObject,"InvenItemBG");
		mCostumeIcon = SundriesFunc.GetComponentInChildren<UISprite>( gameObject, "CostumeIcon" );

		// This may be null, in which case Init leaves the click unwired.
		mButtonMessage = GetComponent<UIButtonMessage>();

		// 쉐이크 이펙트 로드
		if( sShakeEffect == null) {
			sShakeEffect = Singleton<EtResMng>.Instance.Load< GameObject >( "Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_01_04_prefab" );
		}
	}

	// Use this for initialization
	private void Start()
	{
	}
	// Update is called once per frame
	private void Update()
	{
	}
	#endregion

	#region Init Function
	public void Init( int columnIndex )
	{
		if( mButtonMessage != null )
		{
			ShopGacha	gacha		= ShopUI.Instance.GetShopGacha();
			mButtonMessage.target = gacha.GetGachaItemView().gameObject;
			mButtonMessage.functionName	= "OnClickGachaItem";
		}

		UpdateGachaItemFromGachaItemView( columnIndex );
	}

	public void SetLineIndex( int lineIndex )
	{
		mLineIndex = lineIndex;
	}

	public int GetLineIndex()
	{
		return mLineIndex;
	}

	/// <summary>
	/// If UpdateUI rejects the info, every child is deactivated, so an empty slot shows nothing.
	/// </summary>
	public void UpdateGachaItemFromGachaItemView( int columnIndex )
	{
		ShopGacha	shopGacha				= ShopUI.Instance.GetShopGacha();
		GachaItemView	gachaItemView		= shopGacha.GetGachaItemView();

		GachaItemInfo	gachaItemInfo		= gachaItemView.GetExpectancyGachaItemInfo( columnIndex, mLineIndex );

		if( UpdateUI( gachaItemInfo ) == false )
			foreach( Transform child in transform )
				child.gameObject.SetActiveRecursively( false );
	}

	/// <summary>
	/// The caller is expected to call this every frame. Time accumulates until it reaches the
	/// random length; for example, with a length of 0.07 and 0.016 s frames, the fifth call reaches
	/// 0.08 and swaps the icon.
	/// </summary>
	public void RefreshRandomIcon()
	{
		mShakeTime += Time.deltaTime;
		if( mShakeTime < mShakeTimeLength )
			return;

		EtTable				tableItem			= Singleton<DnTableMng>.Instance.GetTable( "item" );
		while ( true )
		{
			// A random row index is converted to an item ID. Drawing repeats until a row's icon
			// exists in mIcon's atlas.
			int				itemID				= tableItem.Index2ItemID( UnityEngine.Random.Range( 0, tableItem.GetItemCount() ) );
			THitem			table_item			= tableItem.GetItem<THitem>( itemID );
			if ( itemID > 0 && string.IsNullOrEmpty( table_item._IconName ) || mIcon.atlas.GetSprite( table_item._IconName ) == null )
				continue;

			mRandomItemNet.ItemID				= itemID;
			mRandomGachaItemInfo.mItemNet		= mRandomItemNet;
			mRandomGachaItemInfo.mTableItem		= table_item;

			UpdateUI( mRandomGachaItemInfo );
			break;
		}

		ResetShake();
	}
	#endregion

	#region Function
	/// <summary>
	/// Returns false for null info, a null itemNet, a missing table row, or an unknown currency
	/// Seed with a nonzero Count. An ItemID of 0 means a currency reward, where SerialID holds the
	/// amount.
	/// </summary>
	private bool UpdateUI( GachaItemInfo gachaItemInfo )
	{
		if( gachaItemInfo == null )
		{
            Debug.Log( "GachaItem UpdateGachaItemFromGachaTask : gachaItemInfo is null" );
			return false;
		}

		DnItemNet		itemNet		= gachaItemInfo.mItemNet;
		if ( itemNet == null )
		{
            Debug.Log( "GachaItem UpdateGachaItemFromGachaTask : itemNet is null" );
			return false;
		}

		SetVisibleUISprite( mIcon, true );
		SetVisibleUISprite( mCostumeIcon, false );

		if( itemNet.ItemID == 0 )
		{
			SetVisibleUISprite( mBackImage, false );
			SetVisibleUISprite( mIconBack, false );
			SetVisibleUILabel( itemCount, true );
			SetVisibleUILabel( mEnchantLabel, false );

			// A zero or negative amount clears the count text.
			if ( itemNet.SerialID <= 0 )
				SetVisibleUILabel( itemCount, false );

			switch( itemNet.Seed )
			{
				case ( int ) GameCommon.eADDITION_TYPE.MONEY:		UpdateWeathUI( "DragonStone_Icon", itemNet.SerialID ); break;
				case ( int ) GameCommon.eADDITION_TYPE.GOLD: 		UpdateWeathUI( "Gold_Icon"       , itemNet.SerialID ); break;
				case ( int ) GameCommon.eADDITION_TYPE.TICKET: 		UpdateWeathUI( "Key_Icon"        , itemNet.SerialID ); break;
				case ( int ) GameCommon.eADDITION_TYPE.STAR_POINT:	UpdateWeathUI( "Star_Icon"       , itemNet.SerialID ); break;
				default:
					// An unrecognised Seed with Count 0 falls back to the gold icon.
					if ( itemNet.Count == 0 )
						UpdateWeathUI( "Gold_Icon", itemNet.SerialID );
					else
						return false;
					break;
			}
		}
		else
		{
			THitem				tableItem		= gachaItemInfo.mTableItem;
			if ( tableItem == null )
			{
                Debug.Log( "GachaItem UpdateGachaItemFromGachaTask : tableItem is null" );
				return false;
			}

			SetVisibleUISprite( mBackImage, true );
			SetVisibleUISprite( mIconBack, true );
			SetVisibleUILabel( itemCount, false );
			SetVisibleUILabel( mEnchantLabel, true );

			// For example, Enchant 5 shows "+5", and 0 blanks the label.
			if( itemNet.Enchant == 0 )
				SetVisibleUILabel( mEnchantLabel, false );
			else
				mEnchantLabel.text	= string.Format( "+{0}", itemNet.Enchant );

			// Item type 7 gets the costume mark, which was hidden at the start of this method.
			if( tableItem._ItemType == 7 )
				SetVisibleUISprite( mCostumeIcon, true );

			SundriesFunc.ChangeSpriteIcon( mIcon, tableItem._IconName, 0f, true );

			// The grade picks both the frame sprite and the background sprite.
			mIconBack.spriteName		= DnGameAttribute.GetItemGradeColorSprite( ( DnItem.ItemGrade ) tableItem._ItemGrade );
			mBackImage.spriteName		= DnGameAttribute.GetItemGradeBGColorSprite( ( DnItem.ItemGrade ) tableItem._ItemGrade );
		}

		return true;
	}

	private void SetVisibleUIWidget( UIWidget widget, bool visible )
	{
	}

	/// <summary>
	/// Hiding works through alpha only, so the sprite stays active and can be shown again.
	/// </summary>
	private void SetVisibleUISprite( UISprite sprite, bool visible )
	{
		sprite.alpha	= visible ? 1f :0f;
	}

	/// <summary>
	/// Hiding a label clears its text, and passing true changes nothing. Text is filled in later by
	/// UpdateWeathUI or the enchant format.
	/// </summary>
	private void SetVisibleUILabel( UILabel label, bool visible )
	{
		if( visible == false )
			label.text = string.Empty;

	}

	private void UpdateWeathUI( string iconName, long amount )
	{
		SundriesFunc.ChangeSpriteIcon( mIcon, iconName, 0f, true );
		itemCount.text		= amount.ToString();
	}
	#endregion

	#region Shake
	public void InitShake()
	{
		if ( mShakeEffect != null )
		{
			// The effect is detached first because Destroy takes effect later, so it leaves this
			// item's hierarchy at once.
			mShakeEffect.transform.parent	= null;
			Destroy( mShakeEffect );
			mShakeEffect					= null;
		}

		ResetShake();
	}

	private void ResetShake()
	{
		// Each swap waits a fresh random 0.05 to 0.1 seconds.
		mShakeTimeLength		= UnityEngine.Random.Range( 0.05f, 0.1f );
		mShakeTime				= 0f;

		int				index		= UnityEngine.Random.Range( 0, 12 );
		// A glow is spawned only when no glow is attached, so each item holds at most one until
		// InitShake removes it.
		if ( index < EFFECT_PROBABILITY && sShakeEffect != null && mShakeEffect == null )
		{
			mShakeEffect			= SundriesFunc.Instantiate( sShakeEffect );
			if ( mShakeEffect != null )
			{
				SundriesFunc.ChangeLayer( mShakeEffect, "gui" );

				mShakeEffect.transform.parent			= transform;
				mShakeEffect.transform.localPosition	= new Vector3( 0f, 0f, -10f );
				mShakeEffect.transform.localRotation	= Quaternion.Euler( new Vector3( 90f, 0f, 0f ) );
				mShakeEffect.transform.localScale		= new Vector3( 128f, 128f, 128f );
			}
		}
	}
	#endregion
	#endregion
}
