using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Debug = Debug_<UpgradeResultUI>;

public class UpgradeResultUI : MonoBehaviour 
{
    /// <summary>
    /// Set by Awake and cleared by OnDestroy; the static Instance getter and _IS_INSTANCED read it.
    /// </summary>
    private static UpgradeResultUI m_Instance;
	private GameObject mInfo;
	private UISlicedSprite mBG;
	private UISlicedSprite mBG2;
	private GameObject mCloseBtn;

	/// <summary>
	/// Layout as placed in the scene, captured once in Awake. Init puts these back before each
	/// Open, so the shifts Open adds at its end do not pile up across repeated opens.
	/// </summary>
	private Vector3 mInfoPos;
	private Vector3 mBGScale;
	private Vector3 mBG2Scale;
	private Vector3 mCloseBtnPos;

    private UISprite mItemIcon;
	private UISlicedSprite mItemIconBG;
	private UISlicedSprite mItemIconUp;
    private UILabel mItemNameLabel;
	private UILabel mItemClassLabel;
	private UILabel mItemTypeLabel;

    /// <summary>
    /// Number of value rows (slots 1 to 5) left hidden during the current Open; it sets how far the
    /// panel shrinks and the info block and close button move.
    /// </summary>
    private int     mDisableCount;

	/// <summary>
	/// Prefabs loaded once in Awake; the matching mEffect fields below hold the live copies, which
	/// RemoveEffect destroys.
	/// </summary>
	private GameObject mEffect1Pref;
	private GameObject mEffect2Pref;
	private GameObject mEffect3Pref;
	private GameObject mEffect4Pref;
	private GameObject mEffect5Pref;

	private GameObject mEffect1;
	private GameObject mEffect2;
	private GameObject mEffect3;
	private GameObject mEffect4;
	private GameObject mEffect5;

	/// <summary>
	/// Six rows of caption and value labels: slot 0 holds the main stat, slot 1 the elemental
	/// attack, slot 2 the fixed option, and slots 3 to 5 the remaining options.
	/// </summary>
	private UILabel[]	mValueTextLabel	= new UILabel[ 6 ];
	private UILabel[]	mValueLabel		= new UILabel[ 6 ];

	public float		mEffectDelayTime	= 0.1f;

    public static string _MY_NAME = "UpgradeResultUI";
    public static bool _IS_INSTANCED
    {
        get { return (m_Instance != null); }
    }

    public static UpgradeResultUI Instance
    {
        // When no instance exists yet, asks UIMng to load the UI under _MY_NAME. The getter then
        // returns m_Instance, which stays null unless that load ran this class's Awake.
        get 
        {
            if( m_Instance == null && Singleton<UIMng>.Instance != null )
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
            }

            return m_Instance; 
        }
    }

    void Awake() 
	{
        m_Instance  = this;

		// Child lookups are by exact object name, so renaming any child in the prefab leaves these
		// references null.
		mInfo		= SundriesFunc.FindChildObject( gameObject, "Info" );
		mBG			= SundriesFunc.GetComponentInChildren< UISlicedSprite >( gameObject, "BG", false );
		mBG2		= SundriesFunc.GetComponentInChildren< UISlicedSprite >( gameObject, "BG2", false );
		mCloseBtn	= SundriesFunc.FindChildObject( gameObject, "_Close" );

		mInfoPos		= mInfo.transform.localPosition;
		mBGScale		= mBG.transform.localScale;
		mBG2Scale		= mBG2.transform.localScale;
		mCloseBtnPos	= mCloseBtn.transform.localPosition;

		mItemIcon		= SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "ItemIcon", false );
		mItemIconBG     = SundriesFunc.GetComponentInChildren< UISlicedSprite >( gameObject, "ItemIconBG", false );
		mItemIconUp     = SundriesFunc.GetComponentInChildren< UISlicedSprite >( gameObject, "ItemIconUp", false );
		mItemNameLabel	= SundriesFunc.GetComponentInChildren< UILabel >( gameObject,	"ItemNameLabel", false );
        mItemClassLabel	= SundriesFunc.GetComponentInChildren< UILabel >( gameObject,	"ClassLabel", false );
		mItemTypeLabel	= SundriesFunc.GetComponentInChildren< UILabel >( gameObject,	"ItemTypeLabel", false );

		// Slot labels are looked up under mInfo only, named with suffixes 0 to 5.
		for( int i = 0 ; i < 6 ; ++i )
		{
			mValueTextLabel[i]		= SundriesFunc.GetComponentInChildren< UILabel >( mInfo, string.Format( "ValueTextLabel{0}", i ), false );
			mValueLabel[i]			= SundriesFunc.GetComponentInChildren< UILabel >( mInfo, string.Format( "ValueLabel{0}", i ), false );
		}

		mEffect1Pref = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Actor/dungeon/dungeon_particle/dungeon_particle_01_03_prefab", false );
		mEffect2Pref = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Common/village_select_pc/village_select_pc_effect09_prefab", false );
		mEffect3Pref = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Common/village_select_pc/village_select_pc_effect10_prefab", false );
		mEffect4Pref = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_07/dungeon_ui_glow_07_02_prefab", false );
		mEffect5Pref = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Actor/dungeon/dungeon_particle/dungeon_particle_02/dungeon_particle_02_01_prefab", false );
	}

    void OnDestroy()
    {
        m_Instance      = null;
    }

    /// <summary>
    /// Deactivates the panel and then destroys every effect copy. Unity stops running coroutines on
    /// deactivated objects, so an effect whose delay has not yet run out is never made.
    /// </summary>
    void OnClose()
    {
		gameObject.SetActiveRecursively( false );
		RemoveEffect();
    }

	/// <summary>
	/// Must run before any row is filled in. It resets the hidden-row count and the saved layout,
	/// and hides all six rows so that rows left from an earlier item do not remain.
	/// </summary>
	void Init()
    {
        mDisableCount = 0;

		mInfo.transform.localPosition		= mInfoPos;
		mBG.transform.localScale			= mBGScale;
		mBG2.transform.localScale			= mBG2Scale;
		mCloseBtn.transform.localPosition	= mCloseBtnPos;

		for( int i = 0 ; i < 6 ; ++i )
		{
			mValueTextLabel[i].gameObject.SetActiveRecursively( false );
			mValueLabel[i].gameObject.SetActiveRecursively( false );
		}
	}

    /// <summary>
    /// Costumes get fixed frame sprites; other item types take their frame and background sprites
    /// from the item grade.
    /// </summary>
    void IconSet( DnItem item )
    {
        mItemIcon.atlas         = DnGUITools.GetUIAtlas( item.m_szAtlasName );
        mItemIcon.spriteName    = item.m_IconName;

		if( item.m_ItemType == DnItem.ItemType._Costume )
		{
			mItemIconUp.spriteName  = "Item_ListIcon_06";
            mItemIconBG.spriteName	= "Item_ListBox_Costume";
		}
		else
		{
			mItemIconUp.spriteName  = DnGameAttribute.GetItemGradeColorSprite( item.m_ItemGrade );
			mItemIconBG.spriteName	= DnGameAttribute.GetItemGradeBGColorSprite( item.m_ItemGrade );
		}
    }

    /// <summary>
    /// Shows the panel for one item. It resets the layout, pops the panel in from zero scale over
    /// 0.1 s and starts the effects. It fills slot 0 always, fills slots 1 to 5 only when the item
    /// has that data, and then shrinks the background by the rows it left out.
    /// </summary>
    public void Open( DnItem item )
    {
		gameObject.SetActiveRecursively( true );

		Init();
        IconSet( item );

		TweenScale tween = TweenScale.Begin( gameObject, 0.1f, Vector3.one );
		tween.from = Vector3.zero;

		MakeEffect();

		mItemNameLabel.text		= string.Format( "{0}  {1}", item.m_szItemName, DnGameAttribute.ItemGrade2String( item.m_ItemGrade ) );
		mItemNameLabel.color	= DnGameAttribute.GetItemGradeColor( item.m_ItemGrade );

        List< DnActorState.ActorType >  vecClass    = DnItem.GetPermitClass( item.m_nClassID );

        // A class name is shown only when exactly one class may use the item; zero or several
        // permitted classes leave the label empty.
        if( vecClass.Count == 1 )
		{
			mItemClassLabel.text    = DnGameAttribute.ActorType2String( vecClass[0] );
		}
        else
		{
			mItemClassLabel.text    = string.Empty;
		}

		// Weapons show their item type name; every other type shows its subtype name.
		if( item.m_ItemType == DnItem.ItemType._Weapon )
		{
			mItemTypeLabel.text	= DnGameAttribute.ItemType2String( item.m_ItemType );
		}
		else
		{
			mItemTypeLabel.text	= DnGameAttribute.ItemSubType2String( item.m_ItemSubType );
		}

		// Slot 0 is always visible. It shows gem info for gems, attack for items with positive
		// attack, and defence otherwise.
		mValueTextLabel[ 0 ].gameObject.SetActiveRecursively( true );
		mValueLabel[ 0 ].gameObject.SetActiveRecursively( true );
		
		if( item.m_ItemType == DnItem.ItemType._Gem )
		{
			string			szString	= string.Empty;
			int				nValue		= 0;

			// GetGemInfo fills the caption and numeric value through its ref arguments; the gem
			// table row supplies the effect kind used to format that value.
			Task< SocketTask >.Instance.GetGemInfo( item.m_nClassID, item.EnchantCount, ref szString, ref nValue );

			THgem			Gem		= Singleton< DnTableMng >.Instance.GetItem< THgem >( item.m_nClassID, false );

			mValueTextLabel[ 0 ].text	= szString;
			mValueLabel[ 0 ].text		= DnStateEffect.MakeEffectString( Gem._Effect, ( DnStateEffect.ValueType )Gem._EffectValueType, nValue, false, true, false );
		}
		else if( item.attackValue > 0 )
		{
			mValueTextLabel[ 0 ].text	= Singleton< UIStringMng >.Instance.GetString( 3221 );
			mValueLabel[ 0 ].text		= string.Format( "+{0}", item.attackValue );
		}
		else
		{
			mValueTextLabel[ 0 ].text	= Singleton< UIStringMng >.Instance.GetString( 4717 );
			mValueLabel[ 0 ].text		= string.Format( "+{0}", item.defenceValue );
		}

        // Each shown row below slot 1 is placed 19 units lower than the one before it. The running
        // y starts at slot 1's own y, which is read here even though slot 1 is never moved.
        const float kValueGap   = -19.0f;
        float   kValuePosX      = mValueTextLabel[1].transform.localPosition.y;

        // Slot 1 is shown only for a non-zero elemental attack. If it is skipped, the next row
        // takes its place at the starting y.
        if( item._WPElementalAtk != 0 )
        {
            mValueTextLabel[ 1 ].gameObject.SetActiveRecursively( true );
            mValueLabel[ 1 ].gameObject.SetActiveRecursively( true );

			mValueTextLabel[ 1 ].text	= DnGameAttribute.GetElementDamageText( item.m_WPElemental );
			mValueTextLabel[ 1 ].color	= DnGameAttribute.GetElementColorByItemInfoUI( item.m_WPElemental );
			mValueLabel[ 1 ].text	= item._WPElementalAtk.ToString();
			mValueLabel[ 1 ].color	= DnGameAttribute.GetElementColorByItemInfoUI( item.m_WPElemental );

            kValuePosX  += kValueGap;
        }
        else
        {
	        mDisableCount++;
        }

        // Both bounds are checked before indexing optionNameDesc. optionValueDesc is indexed the
        // same way, so it must hold at least as many entries.
        if( ( item.m_nFixedOptionIndex >= 0 ) && ( item.optionNameDesc.Count > item.m_nFixedOptionIndex ) )
        {
            mValueTextLabel[ 2 ].gameObject.SetActiveRecursively( true );
            mValueLabel[ 2 ].gameObject.SetActiveRecursively( true );

	        // The "{0}" placeholder is removed from the option name because the value goes in its
	        // own label.
	        string			szStr		= item.optionNameDesc[ item.m_nFixedOptionIndex ].Replace( "{0}", string.Empty );
	        mValueTextLabel[ 2 ].text	= szStr;
	        mValueLabel[ 2 ].text		= item.optionValueDesc[ item.m_nFixedOptionIndex ];

            Vector3 vPos                                = mValueTextLabel[2].transform.localPosition;
            vPos.y                                      = kValuePosX;
            mValueTextLabel[2].transform.localPosition  = vPos;

            vPos                                = mValueLabel[2].transform.localPosition;
            vPos.y                              = kValuePosX;
            mValueLabel[2].transform.localPosition  = vPos;

            kValuePosX  += kValueGap;
        }
        else
        {
	        mDisableCount++;
        }

        // Options 0 to 2 fill slots 3 to 5 in order. An index past the end of the list counts as a
        // hidden row. The fixed option is skipped without counting, because slot 2 already shows
        // it, and its slot 3 to 5 position is taken by the next option.
        int     kOptionIndex    = 3;
        for( int i = 0 ; i < 3 ; ++i )
        {
            if( i >= item.optionNameDesc.Count ) 
            {
    	        mDisableCount++;
                continue;
            }

            if( i == item.m_nFixedOptionIndex ) 
            {
                continue;
            }

	        string			szStr		= item.optionNameDesc[ i ];
	        mValueTextLabel[ kOptionIndex ].text	= szStr;
	        mValueLabel[ kOptionIndex ].text		= item.optionValueDesc[ i ];

            mValueTextLabel[ kOptionIndex ].gameObject.SetActiveRecursively( true );
            mValueLabel[ kOptionIndex ].gameObject.SetActiveRecursively( true );

            Vector3 vPos                                        = mValueTextLabel[kOptionIndex].transform.localPosition;
            vPos.y                                              = kValuePosX;
            mValueTextLabel[kOptionIndex].transform.localPosition  = vPos;

            vPos                                          = mValueLabel[kOptionIndex].transform.localPosition;
            vPos.y                                        = kValuePosX;
            mValueLabel[kOptionIndex].transform.localPosition  = vPos;

            kValuePosX  += kValueGap;
            kOptionIndex++;
        }

        // Example: no elemental attack, fixed option 0 and two options gives a count of 2 (slot 1
        // plus option index 2). Info moves by -19*2/2 = -19, both backgrounds shrink by 38 in y,
        // and the close button moves by +19.
        mInfo.transform.localPosition       += new Vector3( 0.0f, kValueGap * mDisableCount / 2.0f, 0.0f );
        mBG.transform.localScale            += new Vector3( 0.0f, kValueGap * ( float )mDisableCount, 0.0f );
        mBG2.transform.localScale           += new Vector3( 0.0f, kValueGap * ( float )mDisableCount, 0.0f );
        mCloseBtn.transform.localPosition   += new Vector3( 0.0f, kValueGap * -mDisableCount / 2.0f, 0.0f );
    }

	/// <summary>
	/// Effects 2 and 3 are made at once, and the coroutines add the delayed ones. If copying effect
	/// 2 fails, the method returns early and effect 3 is not made either.
	/// </summary>
	void MakeEffect()
	{
		StartCoroutine( MakeEffectBySecond() );
		StartCoroutine( MakeEffectBySecond2() );

		GameObject			objInst	= SundriesFunc.Instantiate( mEffect2Pref );

		if( null == objInst )
		{
			return;
		}

		SundriesFunc.ChangeLayer( objInst, "gui", null );
		// Parented to the panel so the effect follows the opening scale tween; effect 3 and effect
		// 1 sit under the icon's parent instead.
		objInst.transform.transform.parent		= transform;
		objInst.transform.localPosition			= new Vector3( 0.0f, 0.0f, 3.0f );
		objInst.transform.localRotation			= Quaternion.Euler( new Vector3( 90.0f, 0.0f, 0.0f ) );
		objInst.transform.localScale			= new Vector3( 320.0f, 320.0f, 320.0f );

		mEffect2								= objInst;

		objInst	= SundriesFunc.Instantiate( mEffect3Pref );

		if( null == objInst )
		{
			return;
		}

		SundriesFunc.ChangeLayer( objInst, "gui", null );
		objInst.transform.transform.parent		= mItemIcon.transform.parent;
		objInst.transform.localPosition			= new Vector3( 0.0f, 0.0f, -20.0f );
		objInst.transform.localRotation			= Quaternion.Euler( new Vector3( 90.0f, 0.0f, 0.0f ) );
		objInst.transform.localScale			= new Vector3( 320.0f, 320.0f, 320.0f );

		mEffect3								= objInst;
	}

	/// <summary>
	/// Clears every reference after destroying it, so a later Open starts with no stale effect
	/// objects.
	/// </summary>
	void RemoveEffect()
	{
		Object.Destroy( mEffect1 );
		mEffect1	= null;

		Object.Destroy( mEffect2 );
		mEffect2	= null;

		Object.Destroy( mEffect3 );
		mEffect3	= null;

		Object.Destroy( mEffect4 );
		mEffect4	= null;

		Object.Destroy( mEffect5 );
		mEffect5	= null;
	}

	/// <summary>
	/// Waits mEffectDelayTime (0.1 s by default) before placing effect 1 in front of the item icon.
	/// </summary>
	IEnumerator MakeEffectBySecond()
	{
		yield return new WaitForSeconds( mEffectDelayTime );

		GameObject			objInst	= SundriesFunc.Instantiate( mEffect1Pref );

		if( null == objInst )
		{
			yield break;
		}

		SundriesFunc.ChangeLayer( objInst, "gui", null );
		objInst.transform.transform.parent		= mItemIcon.transform.parent;
		objInst.transform.localPosition			= new Vector3( 0.0f, 0.0f, -20.0f );
		objInst.transform.localRotation			= Quaternion.Euler( new Vector3( 0.0f, 180.0f, 0.0f ) );
		objInst.transform.localScale			= new Vector3( 320.0f, 320.0f, 320.0f );

		mEffect1								= objInst;
	}

	/// <summary>
	/// Waits a fixed 0.3 s and makes effect 4. If that copy fails, it stops there and effect 5 is
	/// not made.
	/// </summary>
	IEnumerator MakeEffectBySecond2()
	{
		yield return new WaitForSeconds( 0.3f );

		GameObject			objInst	= SundriesFunc.Instantiate( mEffect4Pref );

		if( null == objInst )
		{
			yield break;
		}

		SundriesFunc.ChangeLayer( objInst, "gui", null );
		objInst.transform.transform.parent		= transform;
		objInst.transform.localPosition			= new Vector3( 0.0f, 0.0f, -20.0f );
		objInst.transform.localRotation			= Quaternion.Euler( new Vector3( 90.0f, 180.0f, 0.0f ) );
		objInst.transform.localScale			= new Vector3( 515.0f, 1.0f, 660.0f );

		mEffect4								= objInst;

		objInst	= SundriesFunc.Instantiate( mEffect5Pref );

		if( null == objInst )
		{
			yield break;
		}

		SundriesFunc.ChangeLayer( objInst, "gui", null );
		objInst.transform.transform.parent		= transform;
		// Effect 5 keeps the prefab's own rotation and scale; only its parent and local position
		// are set.
		objInst.transform.localPosition			= new Vector3( 0.0f, 0.0f, -150.0f );

		mEffect5								= objInst;
	}
}
