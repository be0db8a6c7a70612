/*
 * Drives the lobby character and inventory screen: it shows the local actor in the GUI layer with
 * level, name and experience, and fills a grid with one slot per inventory item plus empty slots
 * up to the inventory limit. A mode set through ChangeUIType (character, enchant, upgrade, gem
 * equip, gem mix, delete) decides which items the RefreshList coroutine places in the grid and
 * what a click on a slot does. Rebuilds are spread over frames, and a rebuild requested while one
 * is running is counted in m_nAgainRefreshCount and replayed when the running pass ends. Each slot
 * gets a string sort key that the grid compares. Inventory expansion, item deletion, random box
 * opening and character switching are sent as network requests.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PlayerTaskDefine;

public class CharInfoUI : LobbyMenuUI {

	/// <summary>
	/// Name passed to UIMng.LoadDeactiveUI when Instance is read before any instance exists.
	/// </summary>
	public static string _MY_NAME = "CharacterInfoUI";
	/// <summary>
	/// Tests for a live instance without triggering a load, unlike Instance.
	/// </summary>
	public static bool _IS_INSTANCED {
		get { return ( m_Instance != null ) ? true : false; }
	}
	public static CharInfoUI Instance {
		get {
			// When no instance is alive and UIMng exists, asks it to load this UI inactive. The
			// getter then returns whatever m_Instance holds, which Awake assigns, so a caller can
			// still get null if no instance was created.
			if ( ( null == m_Instance ) && ( null != Singleton<UIMng>.Instance ) ) {
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			}
			return m_Instance;
		}
	}
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; both static accessors read it.
	/// </summary>
	private static CharInfoUI m_Instance = null;
	private const CATEGORY_TYPE DEFAULT_CATEGOORY_TYPE = CATEGORY_TYPE.CATEGORY_TYPE_All;
	/// <summary>
	/// Number of slots the rebuild loops add before waiting a frame. Because the test is
	/// ++delayCount &gt; DELAY_GAP, the wait comes after every 21st slot: 60 slots added in a row
	/// wait twice, after the 21st and the 42nd.
	/// </summary>
	private const int DELAY_GAP = 20;

	/// <summary>
	/// Scale and rotation the local actor had before EnableActorObject; DisableActorObject writes
	/// them back. Enable and Disable must alternate, or a second Enable overwrites these with the
	/// display values.
	/// </summary>
	private Vector3 actorScaleBack = Vector3.zero;
	private Vector3 actorRotationBack = Vector3.zero;

    /// <summary>
    /// Set when a character switch request is sent; ChangeCharNextTask clears it.
    /// </summary>
    [HideInInspector]
    public bool mChangeChar = false;

	private GameObject mInvenItemObj;
	private UIGrid mGrid;
	private UIDraggablePanel mDragPanel;
	private UILabel mLevel;
	private UILabel mNickName;
	private UILabel mExp;
	private UISlider mExpBar;
	private UILabel mInvenCount;
	private UILabel mAddInvenLabel1;
	private UILabel mAddInvenLabel2;
	private UIImageButton mAddInvenBtn;
    private UIImageButton mAddInvenPlusBtn;
    private UIImageButton mDeleteModeBtn;
    private UILabel mDeleteItemLabel;
	private UIPopupList mPopupList;
	private GameObject mEquipInfoParent;
	private EquipInfoParentUI mEquipInfoParentUI;
	private EnchantInfoUI mEnchantInfo;
    private EquipGemInfoUI mEquipGemInfo;
    private UISprite mBtnEquipItemInfoSprite;
    private UISprite mBtnEquipRuneInfoSprite;

    public bool mEventFlag = false;
    
	private CharDetailInfo m_CharDetailInfo;
			 
    [HideInInspector]
    public bool m_bOpen = false;

	private SORT_TYPE mSortType = SORT_TYPE.SORT_TYPE_Default;
	private SORT_TYPE2 mSortType2 = SORT_TYPE2.SORT_TYPE2_Default;

	/// <summary>
	/// Slots built by the current rebuild, in the order they were added. RefreshList clears it at
	/// the start and activates every entry once the grid is filled.
	/// </summary>
	[HideInInspector]
	public List<InvenItem> currentInvenList = new List<InvenItem>();

	private CATEGORY_TYPE mCategoryType = CATEGORY_TYPE.CATEGORY_TYPE_All;
	/// <summary>
	/// ChangeUIType copies the outgoing mode here, so delete mode can return to the mode it was
	/// entered from.
	/// </summary>
	private UI_TYPE mPrevUIType = UI_TYPE.UI_TYPE_CHARACTER;
	private UI_TYPE mUIType = UI_TYPE.UI_TYPE_CHARACTER;
	/// <summary>
	/// Base item for enchant, upgrade or gem equip. The rebuild filters leave it out of the
	/// material list, and switching to character mode sets it to null.
	/// </summary>
	private DnItem mSelectItem = null;
	/// <summary>
	/// Grade captured by SetSelectItem. The gem mix filter compares against it only while
	/// mSelectItem is not null.
	/// </summary>
	private DnItem.ItemGrade mSelectItemGrade = DnItem.ItemGrade._INVALID;
	private GameObject mEnchantEffect1;
	public GameObject mDeleteItemEffect;
	public GameObject mDeleteItemBtnEffect;
	private GameObject mDeleteItemBtnEffectObj = null;
	/// <summary>
	/// Items marked in delete mode. OnSelectDeleteItem toggles entries, entering delete mode and
	/// OnDisable clear the list, and OnItemDeleteCallBack sends one delete request per entry.
	/// </summary>
	private List<DnItem> mDeleteList = new List<DnItem>();

	private GameObject mCharNumObj;
	private UILabel mCharNumLabel;

	private UISprite m_sprSortIcon;
	private UILabel m_lbSortType;
	private PlayerTask playerTask;
	private GameObject m_CharacterSlots;
	private GameObject m_InvenItemList;

	/// <summary>
	/// A null item leaves the previously stored grade untouched; the gem mix filter ignores it then
	/// because it tests mSelectItem first.
	/// </summary>
	public void SetSelectItem( DnItem kItem ) {
		mSelectItem = kItem;
		if( mSelectItem != null ) {
			mSelectItemGrade = mSelectItem.m_ItemGrade;
		}
	}

	/// <summary>
	/// Grid comparer on m_strSortName. Children without an InvenItem component sort after all
	/// slots. Example: keys "10_0_0_96_94" and "empty" put the item first, because digits sort
	/// before letters.
	/// </summary>
	public static int SortByInvenItemSortName( Transform a, Transform b ) {
		InvenItem invenA = a.GetComponent( typeof( InvenItem ) ) as InvenItem;
		InvenItem invenB = b.GetComponent( typeof( InvenItem ) ) as InvenItem;

		if( invenA == null && invenB == null ) {
			return 0;
		}
		else if( invenA == null ) {
			return 1;
		}
		else if( invenB == null ) {
			return -1;
		}

		return string.Compare( invenA.m_strSortName, invenB.m_strSortName );
	}

	//__________________________________________________________________________________________________
	// Awake & OnDestroy
	protected override void Awake() {
		base.Awake();
		m_Instance = this;

		mInvenItemObj = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/InvenItem" );

		mGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIGrid");
		// The UIGrid child has to be a UIGridCustom for these hooks to be set. The grid then sorts
		// with SortByInvenItemSortName and reports the sorted order to UpdateSortedItemList.
		UIGridCustom gridCustom = mGrid as UIGridCustom;
		gridCustom.customSortMethod = SortByInvenItemSortName;
		gridCustom.inverseCustomSortMethod = UIUtil.InverseSortByNameToParseInt;
        gridCustom.OnSortEndNotify = UpdateSortedItemList;

		// The drag panel is the grid's direct parent; co_UIRePosition resets it after layout.
		mDragPanel = mGrid.transform.parent.GetComponent<UIDraggablePanel>();
		
		mLevel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "LvLabel");
		mNickName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "NickNameLabel");
		mExp = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ExpLabel");
		mExpBar = SundriesFunc.GetComponentInChildren<UISlider>(gameObject, "ExpBar");
		mInvenCount = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "InvenCountLabel");

		mAddInvenBtn = SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "zButton_InvenAdd" );
        mAddInvenPlusBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_InvenAddPlus");
       	// Count and cost labels live under the add button, and RefreshInvenCount fills them.
       	mAddInvenLabel1 = SundriesFunc.GetComponentInChildren<UILabel>( mAddInvenBtn.gameObject, "CountLabel" );
		mAddInvenLabel2 = SundriesFunc.GetComponentInChildren<UILabel>( mAddInvenBtn.gameObject, "MoneyLabel" );
		mDeleteModeBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_ItemDeleteMode");
        mDeleteItemLabel = SundriesFunc.GetComponentInChildren<UILabel>(mDeleteModeBtn.gameObject, "Label");

		// The sort popup list starts hidden, and Open hides it again on each opening.
		mPopupList = SundriesFunc.GetComponentInChildren<UIPopupList>( SundriesFunc.FindChildObject( gameObject, "PopupListPanel" ), "Popup List", false );
		mPopupList.gameObject.SetActive( false );

		GameObject sortButton = SundriesFunc.FindChildObject( gameObject, "Button_SortItems" );
		m_sprSortIcon = SundriesFunc.GetComponentInChildren<UISprite>( sortButton, "SortIcon", false );
		m_lbSortType = SundriesFunc.GetComponentInChildren<UILabel>( sortButton, "SortLabel", false );

		mEquipInfoParent = SundriesFunc.FindChildObject(gameObject, "_EquipInfoParent");
		mEquipInfoParentUI = SundriesFunc.LoadAndInstantiateUI( "UI/EquipInfoParentUI", "CharSelectEquipInfo", mEquipInfoParent, string.Empty, new Vector3( 0.0f, 0.0f, -5.0f ) ).GetComponent<EquipInfoParentUI>();

		m_CharDetailInfo = SundriesFunc.GetComponentInChildren<CharDetailInfo>(mEquipInfoParent, "_DetailInfo");

		mEnchantInfo = SundriesFunc.GetComponentInChildren<EnchantInfoUI>(gameObject, "_EnchantInfo");
		mEquipGemInfo = SundriesFunc.GetComponentInChildren<EquipGemInfoUI>(gameObject, "_EquipGemInfo");

        mBtnEquipItemInfoSprite = SundriesFunc.GetComponentInChildren<UISprite>( mEquipInfoParent, "BtnEquipItemInfoSprite" );
        mBtnEquipRuneInfoSprite = SundriesFunc.GetComponentInChildren<UISprite>( mEquipInfoParent, "BtnEquipRuneInfoSprite" );

		// Effect prefabs are loaded once here. EnchantProgressEffect instantiates the first one,
		// and delete mode instantiates the button effect.
		mEnchantEffect1 = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_03_01_prefab" );
		mDeleteItemEffect = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_01_01_prefab" );
		mDeleteItemBtnEffect = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_01_02_prefab" );
        mCharNumObj = SundriesFunc.FindChildObject(this.gameObject, "CharNum");
		mCharNumLabel = SundriesFunc.GetComponentInChildren<UILabel>( mCharNumObj, "CharNumLabel" );       

        m_CharacterSlots = SundriesFunc.FindChildObject(gameObject, "CharacterSlots");
        m_InvenItemList = SundriesFunc.FindChildObject(gameObject, "InvenItemList");
        // Only y of the list position is fixed; x and z keep their scene values. co_UIRePosition
        // writes this position and the clip range back after every layout.
        m_vecInvenOriginPos = new Vector3(m_InvenItemList.transform.localPosition.x, 228.0f, m_InvenItemList.transform.localPosition.z);
        m_vecInvenOriginClipRange = new Vector4(44, -315.56f, 500, 285); //이후 값 건드리면 다른 여러곳 영향미침., 이 값으로 고정 레이아웃유지.

        playerTask = Task<PlayerTask>.Instance;
	}

	/// <summary>
	/// Clears the static reference so _IS_INSTANCED turns false and Instance will load the UI
	/// again.
	/// </summary>
	private void OnDestroy() {
		m_Instance = null;
	}
	//__________________________________________________________________________________________________
	// go
    public enum CATEGORY_TYPE {
		CATEGORY_TYPE_All       = 0,
		CATEGORY_TYPE_Equipment,
		CATEGORY_TYPE_Costume,
		CATEGORY_TYPE_Jewelry,
		CATEGORY_TYPE_Blazon,
        CATEGORY_TYPE_ETC,
	}

	/// <summary>
	/// Stores the category before Open so the matching checkbox gets ticked. If the screen is
	/// already active, Open returns early and only mCategoryType changes.
	/// </summary>
	public void OpenWithCategory( CATEGORY_TYPE category = CharInfoUI.DEFAULT_CATEGOORY_TYPE ) {
		mCategoryType = category;
		Open();
	}

	//__________________________________________________________________________________________________
	// Func
    public override void Open()
    {
		// base.Open runs even when the screen is already active. Everything after the activity
		// test runs only on the change from inactive to active.
		base.Open();

		if( DnGUITools.IsActive( gameObject ) == true ) {
			return;
		}
		DnGUITools.SetActive( gameObject, true );

		// With no local actor the screen stays active but its actor, category, mode and labels are
		// not set up.
		if( DnActor.s_LocalActor == null ) {
			return;
		}

		mEquipInfoParentUI.SetActor( DnActor.s_LocalActor );
		
		// Ticks the checkbox of the stored category. ChangeUIType then starts the item rebuild, or
		// queues it if one is running.
		SetCategory( mCategoryType, false );
		ChangeUIType( UI_TYPE.UI_TYPE_CHARACTER );
		
		// Saves the actor's transform and shows it in the gui layer with its CharacterController
		// off. Close undoes this.
		EnableActorObject();

		SetInfo();

		mPopupList.gameObject.SetActive( false );

		// The sort label picks one of two string table entries by sort mode, the same choice
		// OnSortItems makes.
		m_lbSortType.text = ( mSortType == SORT_TYPE.SORT_TYPE_Default ) ? Singleton<UIStringMng>.Instance.GetString(11437) : Singleton<UIStringMng>.Instance.GetString(11438);
        
		m_bOpen = true;
	}
	
	public void RefreshCharDetailInfo() {
		if( m_CharDetailInfo ) {
			m_CharDetailInfo.RefreshText();
		}
	}

	/// <summary>
	/// The rotation is saved even though it is not changed here, so DisableActorObject can undo any
	/// turning done while the actor is on display. The scale is forced to one.
	/// </summary>
	private void EnableActorObject() {
		actorRotationBack = DnActor.s_LocalActor.trans.rotation.eulerAngles;
		actorScaleBack = DnActor.s_LocalActor.trans.localScale;
		DnActor.s_LocalActor.trans.localScale = Vector3.one;
		SundriesFunc.ChangeLayer(DnActor.s_LocalActor.gameObject, "gui");

		CharacterController controller = DnActor.s_LocalActor.GetComponent<CharacterController>();
		if( controller ) {
			controller.enabled = false;
		}
	}

	/// <summary>
	/// Reverses EnableActorObject for layer, rotation, scale and controller. It acts on whatever
	/// s_LocalActor refers to now, so it must run before that field switches to another actor.
	/// </summary>
	private void DisableActorObject() {
		SundriesFunc.ChangeLayer(DnActor.s_LocalActor.gameObject, "player");
		DnActor.s_LocalActor.trans.rotation = Quaternion.Euler(actorRotationBack);
		DnActor.s_LocalActor.trans.localScale = actorScaleBack;

		CharacterController controller = DnActor.s_LocalActor.GetComponent<CharacterController>();
		if( controller ) {
			controller.enabled = true;
		}
	}


    public override void Close()
    {
		DnGUITools.SetActive(gameObject, false);

		base.Close();

		DisableActorObject();

		m_bOpen = false;
		// Clears queued rebuild requests so none carry over to the next Open.
		m_nAgainRefreshCount = 0;
	}

	private void SetInfo() {
		mLevel.text = string.Format( "Lv.{0} {1}", DnActor.s_LocalActor.State.Level.ToString(), DnActor.s_LocalActor.State.Name );
		mNickName.text = Task<PlayerTask>.Instance.NickName;

		// State must be a DnPlayerState. The rate sets the slider fraction and is shown as a whole
		// percent, truncated: 0.456 gives "45%".
		float nRate = ( DnActor.s_LocalActor.State as DnPlayerState ).GetExpRate();
		mExpBar.sliderValue = nRate;
		mExp.text = ( (int)( nRate * 100 ) ).ToString() + "%";
	}

	/// <summary>
	/// Handler for the "Refresh Item List" message. A non-null item also closes an open ItemInfoUI,
	/// redraws the header and puts the actor back in the gui layer; a null item only asks for a
	/// rebuild.
	/// </summary>
	private void RefreshList( DnItem item ) {
		if( item != null ) {
			if( ItemInfoUI._IS_INSTANCED == true ) {
				ItemInfoUI.Instance.Close();
			}
			SetInfo();
			SundriesFunc.ChangeLayer( DnActor.s_LocalActor.gameObject, "gui" );
		}

		// While a rebuild is running, the request is counted and replayed at the end of that pass
		// instead of starting a second coroutine.
		if( m_bRefresh ) {
			++m_nAgainRefreshCount;
		}
		else {
			StartCoroutine( RefreshList( true ) );
		}
	}

	/// <summary>
	/// The checkbox handlers react only to the checked event. Each sets its category, starts a
	/// rebuild directly without the m_bRefresh queue test that RefreshList(DnItem) and ChangeUIType
	/// use, and picks the info panel: runes for the Blazon box, items for the rest.
	/// </summary>
	private void OnCheckBox_1( bool bChecked ) {
		if ( bChecked ) {
			mCategoryType = CATEGORY_TYPE.CATEGORY_TYPE_All;

			StartCoroutine(RefreshList(true));

            mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Item);
		}
	}

	private void OnCheckBox_2( bool bChecked ) {
		if ( bChecked ) {
			mCategoryType = CATEGORY_TYPE.CATEGORY_TYPE_Equipment;

			StartCoroutine(RefreshList(true));

            mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Item);
		}
	}

	private void OnCheckBox_3( bool bChecked ) {
		if ( bChecked ) {
			mCategoryType = CATEGORY_TYPE.CATEGORY_TYPE_Costume;

			StartCoroutine(RefreshList(true));

            mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Item);
        }
    }

	private void OnCheckBox_4( bool bChecked ) {
		if ( bChecked ) {
			mCategoryType = CATEGORY_TYPE.CATEGORY_TYPE_Jewelry;

			StartCoroutine(RefreshList(true));

            mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Item);
		}
	}

	private void OnCheckBox_5( bool bChecked ) {
		if ( bChecked ) {
			mCategoryType = CATEGORY_TYPE.CATEGORY_TYPE_Blazon;

			StartCoroutine(RefreshList(true));

            mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Rune);
		}
	}

	private void OnCheckBox_6( bool bChecked ) {
		if ( bChecked ) {
			mCategoryType = CATEGORY_TYPE.CATEGORY_TYPE_ETC;

			StartCoroutine(RefreshList(true));

            mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Item);
        }
    }
    
	/// <summary>
	/// Finds the checkbox named Checkbox_{category + 1} and checks it; Jewelry (3), for example,
	/// gives Checkbox_4. Nothing happens if no such checkbox exists.
	/// </summary>
	public void SetCategory( CATEGORY_TYPE type, bool bItemsRefresh = true ) {
		mCategoryType = type;

		UICheckbox cb = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, string.Format( "Checkbox_{0}", ( (int)mCategoryType + 1 ) ), false );
		if ( cb ) {
			cb.StartCheck( true );
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// item refresh
	//////////////////////////////////////////////////////////////////////////

	private bool m_bRefresh = false;
    private short m_nAgainRefreshCount = 0;
	/// <summary>
	/// Rebuilds the grid in stages. It gathers the inventory sorted by UniqueID, adds a slot for
	/// each item the current mode and category allow, adds empty slots up to the limit and
	/// activates them together. It then lays the grid out and either replays one queued request or
	/// finishes by restoring the add button and counts.
	/// </summary>
	private IEnumerator RefreshList( bool dragPanelResetPos ) {
		// Marks a rebuild in progress. Only the pass that finds no queued request clears this
		// flag.
		m_bRefresh = true;

		WebPacketWaitBox.Instance.SetImgDisable();
        WebPacketWaitBox.Instance._Show(true);

		SetCharNum();

		int delayCount = 0;

		// The add button is moved out of the grid so ClearChildren does not remove it, then put
		// back under the grid. It stays hidden until the final pass ends.
		mAddInvenBtn.transform.parent = this.transform;
		DnGUITools.ClearChildren( mGrid.gameObject );
		mAddInvenBtn.transform.parent = mGrid.transform;

		if( mAddInvenBtn ) {
			mAddInvenBtn.gameObject.SetActive( false );
		}

        List<DnItem> listItem = new List<DnItem>();
		// Items start in ascending UniqueID order, so slots are created in a fixed order before
		// the grid sorts them by key.
		listItem.AddRange( Task<PlayerTask>.Instance.Inventory.GetList().ToArray() );
		listItem.Sort( SortByUniqueID );



		// 우선 클리어 한다.
		currentInvenList.Clear();

        yield return new WaitForEndOfFrame();
		// Counts items the category filter in AddTypeInvenItem leaves out; the filler loop adds
		// that many fewer empty slots.
		int otherTypeCount = 0;
		// Character and delete modes show the inventory filtered only by category.
		if ( mUIType == UI_TYPE.UI_TYPE_CHARACTER || mUIType == UI_TYPE.UI_TYPE_DELETE ) {
			foreach ( DnItem item in listItem ) {
				AddTypeInvenItem( item, mCategoryType, ref otherTypeCount );

				if ( ++delayCount > DELAY_GAP ) {
					delayCount = 0;
					yield return new WaitForEndOfFrame();
				}
			}
		}
		else if ( mUIType == UI_TYPE.UI_TYPE_ENCHANT ) {
			for ( int i = 0; i < listItem.Count; ++i ) {
				// Enchant mode keeps items flagged as enchant material other than the base item,
				// still filtered by category. RemoveAt followed by --i makes the loop read the
				// same index again, which now holds the next item.
				if ( listItem[i].enchantMaterialYN == false || mSelectItem == listItem[i] ) {
					listItem.RemoveAt( i );
					--i;
				}
				else {
					AddTypeInvenItem( listItem[i], mCategoryType, ref otherTypeCount );

					if ( ++delayCount > DELAY_GAP ) {
						delayCount = 0;
						yield return new WaitForEndOfFrame();
					}
				}
			} // for
		}
		else if ( mUIType == UI_TYPE.UI_TYPE_UPGRADE ) {
			for ( int i = 0; i < listItem.Count; ++i ) {
				// Upgrade mode keeps a material only if it is flagged for upgrade, is not the base
				// item, is fully enchanted, has the base item's grade and passes
				// CheckEnchantNUpgradeCondition. mSelectItem must be set here because its grade is
				// read for each candidate. No category filter applies, so otherTypeCount stays 0.
				if ( listItem[i].upgradeMaterialYN == false || 
					mSelectItem == listItem[i] ||
					listItem[i].IsEnchantMax() == false ||
					listItem[i].m_ItemGrade != mSelectItem.m_ItemGrade ||
					CheckEnchantNUpgradeCondition( mSelectItem, listItem[i] ) == false ) {
					listItem.RemoveAt( i );
					--i;
				}
				else {
					AddInvenItem( listItem[i],false );

					if ( ++delayCount > DELAY_GAP ) {
						delayCount = 0;
						yield return new WaitForEndOfFrame();
					}
				}
			} // for
		}
		else if ( mUIType == UI_TYPE.UI_TYPE_EQUIP_GEM ) {
			for ( int i = 0; i < listItem.Count; ++i ) {
				// Gem equip mode keeps gems other than the base item that SocketTask accepts for
				// it, without category filtering.
				if ( mSelectItem == listItem[i] ||  listItem[i].m_ItemType != DnItem.ItemType._Gem || !Task<SocketTask>.Instance.GetEquipCondition( mSelectItem, listItem[i] ) ) {
					listItem.RemoveAt( i );
					--i;
				}
				else {
					AddInvenItem( listItem[i],false );

					if ( ++delayCount > DELAY_GAP ) {
						delayCount = 0;
						yield return new WaitForEndOfFrame();
					}
				}
			} // for
		}
		else if ( mUIType == UI_TYPE.UI_TYPE_GEM_MIX ) {
			// Gem mix mode keeps gems. Once an item is selected, only gems of the stored grade
			// remain, and the selected one shows its select icon.
			for ( int i = 0; i < listItem.Count; ++i ) {
				bool RemoveItem = false;
				if ( listItem[i].m_ItemType != DnItem.ItemType._Gem ) {
					RemoveItem = true;
				}
				else if ( mSelectItem != null && mSelectItemGrade != listItem[i].m_ItemGrade ) {
					RemoveItem = true;
				}

				if( RemoveItem == true ) {
					listItem.RemoveAt( i );
					--i;
				}
				else {
					AddInvenItem( listItem[i], ( mSelectItem == listItem[i] ) );

					if ( ++delayCount > DELAY_GAP ) {
						delayCount = 0;
						yield return new WaitForEndOfFrame();
					}
				}
			} // for
		}

        // childCount - 1 leaves out the add button, so the loop starts at the number of slots
        // built so far. Example: limit 60, 45 items and the Equipment category with 10 matches
        // give otherTypeCount 35. The loop runs from 10 to 24 and adds 15 empty slots, equal to
        // the real free space 60 - 45.
        for (int i = mGrid.transform.childCount - 1; i < Task<PlayerTask>.Instance.Inventory.MaxInventoryCount - otherTypeCount; i++ )
		{
				AddInvenItem(null, false);

				if ( ++delayCount > DELAY_GAP ) {
					delayCount = 0;
					yield return new WaitForEndOfFrame();
				}
		}
				
        // AddInvenItem leaves every slot inactive; they are switched on together once the whole
        // grid exists.
        foreach (InvenItem temp in currentInvenList)
        {
            temp.gameObject.SetActive(true);
        }

		// Layout runs as its own coroutine, so this pass carries on without waiting for it.
		StartCoroutine(co_UIRePosition(dragPanelResetPos));

		WebPacketWaitBox.Instance._Show( false ); 

		// One queued refresh is consumed here: a new rebuild starts and the counter drops by one.
		// This run then ends, and the new rebuild finishes the work below and clears m_bRefresh.
		if( m_nAgainRefreshCount > 0 ) {
			StartCoroutine( RefreshList( true ) );
			--m_nAgainRefreshCount;
			yield break;
		}

		// Reached only by the pass that found no queued request. It shows the add button again,
		// updates the count labels and tells EnchantInfoUI the list is ready.
		if( mAddInvenBtn ) {
			mAddInvenBtn.gameObject.SetActive( true ); 
		}

		RefreshInvenCount();

		m_bRefresh = false;

		EnchantInfoUI.Instance.RefreshedInven();
	}

	/// <summary>
	/// Works only on a slot from the current list that holds an item.
	/// </summary>
	public void DeleteInvenItem( InvenItem iitem ) {
		if ( currentInvenList.Contains( iitem ) == false ) {
			return;
		}

		DnItem item = iitem.GetItem();
		if( item == null ) {
			return;
		}

		// Replaces each listed slot whose item grade differs from the given item's grade with an
		// empty slot; empty slots and slots of the same grade stay. Example: grades 3, 3 and 5
		// with a grade-3 item given turn only the grade-5 slot empty.
		DnItem.ItemGrade grade = item.m_ItemGrade;
		for ( int i = 0; i < currentInvenList.Count; i++ ) {
			DnItem findItem = currentInvenList[i].GetItem();

			if( findItem == null ) {
				continue;
			}

			if ( findItem.m_ItemGrade == grade ) {
				continue;
			}
			
			if ( ( currentInvenList[i] == null ) || ( currentInvenList[i].gameObject == null ) ) {
				continue;
			}			
			
			NGUITools.DestroyImmediate( currentInvenList[i].gameObject );
			// The empty slot keeps the grid's slot count unchanged. It is appended to
			// currentInvenList, and its null item makes this loop skip it later.
			AddInvenItem( null, false );
			currentInvenList.Remove( currentInvenList[i] );
			// --i makes the loop read the same index again after the removal shifted later entries
			// down.
			--i;
		}
		
		StartCoroutine( co_UIRePosition(true) );
	}

    private Vector3 m_vecInvenOriginPos;
    private Vector4 m_vecInvenOriginClipRange;
	/// <summary>
	/// Lays out the grid after a rebuild or deletion, then puts the list position and clip range
	/// back to the values saved in Awake.
	/// </summary>
	private IEnumerator co_UIRePosition(bool dragPanelResetPos)
	{
			// Pads the grid with objects named x until the slot count, add button excluded, is a
			// multiple of 5; 52 slots get 3 pads and become 55. The temporary go only serves as
			// the template given to AddChildItem and is destroyed afterwards.
			if(( mGrid.transform.childCount - 1 ) %5 != 0){
					while( (mGrid.transform.childCount - 1) %5 != 0 ){
							GameObject go = new GameObject();
							GameObject kObj = DnGUITools.AddChildItem( mGrid.gameObject, go );
							kObj.name = "x";
							Destroy(go);
					}
			}
			yield return new WaitForEndOfFrame();
			mGrid.Reposition();
			// With dragPanelResetPos set, the scroll panel goes back to its start position.
			if( dragPanelResetPos )
			{
					mDragPanel.ResetPosition();
			}
      
            m_InvenItemList.transform.localPosition = m_vecInvenOriginPos;
            UIPanel Panel = m_InvenItemList.GetComponentInChildren<UIPanel>();
            Panel.clipRange = m_vecInvenOriginClipRange;
	}//co_UIRePosition

	/// <summary>
	/// Adds the item when it belongs to the category and otherwise counts it in otherTypeCount, so
	/// the empty slots that follow match the inventory's real free space. All adds everything and
	/// counts nothing.
	/// </summary>
	private void AddTypeInvenItem( DnItem item, CATEGORY_TYPE categoryType, ref int otherTypeCount ) {
		switch ( categoryType ) {
			case CATEGORY_TYPE.CATEGORY_TYPE_All: {
					AddInvenItem( item, false );
			}
			break;

			case CATEGORY_TYPE.CATEGORY_TYPE_Blazon: {
					if ( item.m_ItemType == DnItem.ItemType._Rune || item.m_ItemType == DnItem.ItemType._RuneRecipe || item.m_ItemType == DnItem.ItemType._RuneMaterial ) {
                         AddInvenItem(item, false);
					}
					else {
						++otherTypeCount;
					}
			}
			break;

			case CATEGORY_TYPE.CATEGORY_TYPE_Costume: {
					if ( item.m_ItemType == DnItem.ItemType._Costume ) {
                        AddInvenItem(item, false);
					}
					else {
						++otherTypeCount;
					}
			}
			break;

			case CATEGORY_TYPE.CATEGORY_TYPE_Equipment: {
					if ( item.m_ItemType == DnItem.ItemType._Weapon || item.m_ItemType == DnItem.ItemType._Parts || item.m_ItemType == DnItem.ItemType._Accessory ) {
                        AddInvenItem(item, false);
					}
					else {
						++otherTypeCount;
					}
			}
			break;

			case CATEGORY_TYPE.CATEGORY_TYPE_Jewelry: {
					if ( item.m_ItemType == DnItem.ItemType._Gem || item.m_ItemType == DnItem.ItemType._SpecialGem ) {
                        AddInvenItem(item, false);
					}
					else {
						++otherTypeCount;
					}
			}
			break;

			// ETC is the complement of the other four categories: any type listed under Blazon,
			// Costume, Equipment or Jewelry counts as other, and the rest are shown.
			case CATEGORY_TYPE.CATEGORY_TYPE_ETC: {
					if ( item.m_ItemType == DnItem.ItemType._Rune || item.m_ItemType == DnItem.ItemType._RuneRecipe || item.m_ItemType == DnItem.ItemType._RuneMaterial ||
						 item.m_ItemType == DnItem.ItemType._Costume ||
						 item.m_ItemType == DnItem.ItemType._Weapon || item.m_ItemType == DnItem.ItemType._Parts || item.m_ItemType == DnItem.ItemType._Accessory ||
						 item.m_ItemType == DnItem.ItemType._Gem || item.m_ItemType == DnItem.ItemType._SpecialGem ) {
						++otherTypeCount;
					}
					else {
                        AddInvenItem(item, false);
					}
			}
			break;
		}
	}

    /// <summary>
    /// Creates one slot from the InvenItem prefab under the grid, registers it in currentInvenList,
    /// fills it for the current mode, gives it its sort key and leaves it inactive. A null item
    /// makes an empty slot.
    /// </summary>
    private void AddInvenItem(DnItem item, bool IsSelectItem = false)
    {
		GameObject obj = DnGUITools.AddChildItem( mGrid.gameObject, mInvenItemObj );
		if ( obj ) {
			InvenItem invenItem = SundriesFunc.GetComponent<InvenItem>(obj);
			if ( invenItem ) {
				if ( !currentInvenList.Contains( invenItem ) ) {
					currentInvenList.Add( invenItem );
				}

				// Enchant mode turns CheckGroup off and count mode on; every other mode does the
				// reverse.
				invenItem.mCheckBox.CheckGroup = ( mUIType != UI_TYPE.UI_TYPE_ENCHANT );
				invenItem.UseCountMode = ( mUIType == UI_TYPE.UI_TYPE_ENCHANT );
				invenItem.SetItem( item, mUIType );
                // The key is built after SetItem because SortItem reads the item back through
                // GetItem. Empty slots get "empty".
                invenItem.m_strSortName = SortItem( invenItem );
				if ( IsSelectItem == true ) {
					invenItem.ShowSelectIcon( true );
				}

				// In delete mode, items already marked get their select icon again, so marks
				// survive a rebuild.
				if ( mUIType == UI_TYPE.UI_TYPE_DELETE ) {
					if ( mDeleteList.Find( p => p == item ) != null ) {
						invenItem.ShowSelectIcon( true );
					}
				}
			}
			obj.SetActive( false );
		}
    }

	private void OnClose() {
		Close();
	}

	/// <summary>
	/// Subscribes to the refresh messages while the screen is enabled; OnDisable removes the same
	/// listeners.
	/// </summary>
	void OnEnable() {
        EtMessenger<DnItem>.AddListener("Refresh Item List", RefreshList);
		EtMessenger.AddListener( "RefreshInvenCount", RefreshInvenCount);
	}
	
	void OnDisable() {
        EtMessenger<DnItem>.RemoveListener("Refresh Item List", RefreshList);
		EtMessenger.RemoveListener( "RefreshInvenCount", RefreshInvenCount);
		// Leaving the screen drops every delete mark.
		mDeleteList.Clear();
	}

	private void OnSelectInvenItem( bool bChecked ) {
		// UICheckbox.current is the checkbox that raised this event, so the slot is the InvenItem
		// on that object.
		InvenItem click = SundriesFunc.GetComponent<InvenItem>( UICheckbox.current.gameObject );

		if ( bChecked ) {
			OnSelectItem( click );
		}
		else {
			UnSelectItem( click );
		}
	}

	/// <summary>
	/// Unchecking acts only in enchant mode, where the slot is handed to the enchant panel the same
	/// way as on checking.
	/// </summary>
	private void UnSelectItem( InvenItem kInvenItem ) {
		if ( mUIType == UI_TYPE.UI_TYPE_ENCHANT ) {
			mEnchantInfo.SetMatItem( kInvenItem );
		}
	}

	public void OnSelectItem( InvenItem kInvenItem ) {
		DnItem kItem = kInvenItem.GetItem();
		if( kItem == null )	{
			return;
		}

		// A random box is opened by request instead of showing info, but only while the inventory
		// has room.
		if ( kItem.m_ItemType == DnItem.ItemType._RandomBox ) {
			if( Task<PlayerTask>.Instance.Inventory.IsInventoryFull == true ) {
				MessageBoxUI.Show( string.Empty, Singleton<UIStringMng>.Instance.GetString( 4158 ) );
				return;
			}
			DnReqItemRandomboxItem kPacket = new DnReqItemRandomboxItem();
			kPacket.m_nRandomBoxItemSerialID = kItem.UniqueID;
			Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.RANDOMBOX_ITEM, new object[] { kPacket } );
		}
		else {
			if ( mUIType == UI_TYPE.UI_TYPE_CHARACTER ) {
				// Runes and rune recipes open the info popup with no item to compare against.
				if ( kItem.m_ItemType == DnItem.ItemType._Rune || kItem.m_ItemType == DnItem.ItemType._RuneRecipe ) {
					DnItem item = null;

					ItemInfoPopUI _ItemInfoPopUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.ItemInfoPopUI ) as ItemInfoPopUI;
					_ItemInfoPopUI.SetItem( kItem, item );
				}
				else {
					// Other items open the info popup next to the piece the local actor has
					// equipped for them.
					DnItem equipItem = DnActor.s_LocalActor.PartsBody.GetParts( kItem );

					ItemInfoPopUI _ItemInfoPopUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.ItemInfoPopUI ) as ItemInfoPopUI;
					_ItemInfoPopUI.SetItem( kItem, equipItem );
				}
			}
			else if ( mUIType == UI_TYPE.UI_TYPE_ENCHANT ) {
				mEnchantInfo.SetMatItem( kInvenItem );
			}
			else if ( mUIType == UI_TYPE.UI_TYPE_EQUIP_GEM ) {
				mEquipGemInfo.SetMatItem( kItem );
			}
		}
	}

	/// <summary>
	/// REGIST shares the value 0 with CEHCK, so the two compare equal.
	/// </summary>
	public enum DELETE_RESULT {
		CEHCK = 0,
		CANCEL,
		NOT_DELETE,
		REGIST = CEHCK,
	}

	/// <summary>
	/// Toggles the item in mDeleteList and returns CEHCK when it was added and CANCEL when it was
	/// removed. The button label switches between two string entries, depending on whether anything
	/// is marked.
	/// </summary>
	public DELETE_RESULT OnSelectDeleteItem( InvenItem kInvenItem ) {
		DELETE_RESULT eResult = DELETE_RESULT.NOT_DELETE;

		DnItem kItem = kInvenItem.GetItem();
		if ( mDeleteList.Find( p => p == kItem ) == null ) {
			mDeleteList.Add( kItem );
			eResult = DELETE_RESULT.CEHCK;
		}
		else {
			mDeleteList.Remove( kItem );
			eResult = DELETE_RESULT.CANCEL;
		}

		if ( mDeleteList.Count == 0 ) {
			mDeleteItemLabel.text = Singleton<UIStringMng>.Instance.GetString( 7498 );
		}
		else {
			mDeleteItemLabel.text = Singleton<UIStringMng>.Instance.GetString( 7499 );
		}

		return eResult;
	}
	
	/// <summary>
	/// The delete button toggles delete mode. A second press returns to the previous mode when
	/// nothing is marked, and otherwise asks for confirmation with a count and an optional warning.
	/// </summary>
	private void OnDeleteMode() {
		if ( mUIType == UI_TYPE.UI_TYPE_CHARACTER ) {
			ChangeUIType( UI_TYPE.UI_TYPE_DELETE );
		}
		else if ( mUIType == UI_TYPE.UI_TYPE_DELETE ) {
			if ( mDeleteList.Count == 0 ) {
				ChangeUIType( mPrevUIType );
				return;
			}

			string text = string.Format( Singleton<UIStringMng>.Instance.GetString( 7495 ), mDeleteList.Count );

			// Finds the highest grade among marked items by integer value, starting from 0.
			int GradeValue = 0;
			foreach ( DnItem item in mDeleteList ) {
				if ( item.m_ItemGrade > ( DnItem.ItemGrade )GradeValue ) {
					GradeValue = ( int )item.m_ItemGrade;
				}
			}

			// At most one warning is added. The grade warning wins when the highest grade reaches
			// ITEM_DELETE_GRADE; otherwise an enchant warning appears when the highest enchant
			// count reaches ITEM_DELETE_ENCHANT. Example: grades 2 and 4 with threshold 4 give the
			// grade warning, and enchant counts are not checked. [EE0000]...[-] is NGUI colour
			// markup.
			if ( GradeValue >= GameModifire.ITEM_DELETE_GRADE ) {
				string gradeText = string.Format( Singleton<UIStringMng>.Instance.GetString( 7496 ), DnGameAttribute.ItemGrade2String( (DnItem.ItemGrade)GradeValue ) );
				text += string.Format( "\n[EE0000]{0}[-]", gradeText );
			}
			else {
				int enchantValue = 0;
				foreach ( DnItem item in mDeleteList ) {
					if ( item.EnchantCount > enchantValue ) {
						enchantValue = item.EnchantCount;
					}
				}

				if ( enchantValue >= GameModifire.ITEM_DELETE_ENCHANT ) {
					string enchantText = string.Format( Singleton<UIStringMng>.Instance.GetString( 7497 ), enchantValue );
					text += string.Format( "\n[EE0000]{0}[-]", enchantText );
				}
			}

			MessageBoxUI.Show( string.Empty, text, MessageBoxUI.MessageBoxType.OK_CANCEL, OnItemDeleteCallBack );
		}
	}

	/// <summary>
	/// On OK, sends one delete request per marked item, then leaves delete mode.
	/// </summary>
	private void OnItemDeleteCallBack( MessageBoxUI.MessageBoxReturnType eReturnType, object objParam ) {
		if ( eReturnType == MessageBoxUI.MessageBoxReturnType.OK ) {
			foreach ( DnItem item in mDeleteList ) {
				DnReqItemDeleteItem kPacket = new DnReqItemDeleteItem();
				kPacket.ItemUnique = item.UniqueID;
				Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.DELETE_ITEM, kPacket );
			}
			// mPrevUIType still holds the mode delete mode was entered from. mDeleteList is left
			// as it is until delete mode starts again or the screen is disabled.
			ChangeUIType( mPrevUIType );
		}
	}

	private void OnInvenAdd() {
		InvenAdd( string.Empty );
	}

	/// <summary>
	/// Offers the next inventory size for gold, with addMsg as an optional first line of the
	/// dialog.
	/// </summary>
	public void InvenAdd( string addMsg ) {
		int maxInvenCount = 0;
		int curInvenCount = 0;
		int nGold = 0;
		GetInvenSlotCount( out maxInvenCount, out curInvenCount, out nGold );
		// A missing next tier (curInvenCount 0) or a next tier no larger than the current size
		// shows a plain message instead of the purchase dialog.
		if ( curInvenCount <= 0 || maxInvenCount >= curInvenCount ) {
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 4756 ) );
		}
		else {
			// The gold cost goes to OnInvenAddCallBack as the dialog parameter.
			string message = ( string.IsNullOrEmpty( addMsg ) ? string.Empty : string.Format( "{0}\n", addMsg ) ) + string.Format( Singleton<UIStringMng>.Instance.GetString( 6917 ), nGold, curInvenCount );
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 6916 ), message, MessageBoxUI.MessageBoxType.OK_CANCEL, OnInvenAddCallBack, nGold );
		}
	}

	void OnInvenAddCallBack( MessageBoxUI.MessageBoxReturnType eReturnType, object objParam ) {
		if ( eReturnType == MessageBoxUI.MessageBoxReturnType.OK ) {
			PlayerTask task = Task<PlayerTask>.Instance;
			// Reads back the gold cost that InvenAdd attached to the dialog.
			int nGoldCost = Convert.ToInt32( objParam );
			if ( task.Inventory.IsEnoughGold( nGoldCost ) == false ) {
				// Closes an open ItemInfoUI before showing the not-enough-gold dialog.
				if ( ItemInfoUI.Instance.gameObject.active == true ) {
					ItemInfoUI.Instance.Close();
				}

				CashStoreNotEnoughMessageBox uiNotEnough = MonoSingleton<UIManager>.instance.OpenUI( UIList.CashStoreNotEnoughMessageBox ) as CashStoreNotEnoughMessageBox;
				uiNotEnough.Set( PurchaseType.Gold, nGoldCost );
				return;
			}

			task.Inventory.RequestInventoryUpgrade();
		}
	}

	/// <summary>
	/// Walks the InventoryLimit rows in GetItemList order. The row whose TableID equals the current
	/// base size gives the gold cost, and the row after it gives the next size. Example: rows 40,
	/// 50 and 60 with base 50 give cost from row 50, next 60 and max 50. When the base size is on
	/// the last row, or the table is missing, next and max stay 0.
	/// </summary>
	private void GetInvenSlotCount( out int nMaxInvenCount, out int nNextInvenCount, out int nGold ) {
		nMaxInvenCount = 0;
		nNextInvenCount = 0;
		nGold = 0;
		bool nextSlotFind = false;

		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "InventoryLimit" );
		if ( table == null ) {
			Debug.LogWarning( "GetTable Failed!!! Table Name : InventoryLimit" );
			return;
		}

		ITableHeader[] items = table.GetItemList();
		foreach ( ITableHeader item in items ) {
			THinventorylimit temp = item as THinventorylimit;

			if ( nextSlotFind ) {
				nNextInvenCount = temp.TableID;
				nMaxInvenCount = Task<PlayerTask>.Instance.Inventory.BaseInvenCount;
				break;
			}

			if ( temp.TableID == Task<PlayerTask>.Instance.Inventory.BaseInvenCount ) {
				nextSlotFind = true;
				nGold = temp._UpgradeCostGold;
			}
		}
	}

	/// <summary>
	/// Shows current/max item counts, red when the inventory is full, and fills the add button
	/// labels from the next tier.
	/// </summary>
	private void RefreshInvenCount() {
		mInvenCount.text = string.Format( "{0}/{1}", Task<PlayerTask>.Instance.Inventory.CurrentInventoryCount.ToString(), Task<PlayerTask>.Instance.Inventory.MaxInventoryCount.ToString() );

		if ( Task<PlayerTask>.Instance.Inventory.IsInventoryFull ) {
			mInvenCount.color = Color.red;
		}
		else {
			mInvenCount.color = Color.white;
		}

		int maxInvenCount = 0;
		int curInvenCount = 0;
		int nGold = 0;

		GetInvenSlotCount( out maxInvenCount, out curInvenCount, out nGold );
		// Slots gained by the next upgrade: with next 60 and base 50 this gives 10. On the last
		// tier both values are 0, so the result is 0 and both add buttons are hidden.
		int nAddSlotCount = curInvenCount = curInvenCount - maxInvenCount;

		if ( nAddSlotCount == 0 ) {
			mAddInvenBtn.gameObject.SetActiveRecursively( false );
            mAddInvenPlusBtn.gameObject.SetActiveRecursively(false);
		}
		else {
			mAddInvenLabel1.text = string.Format( "{0}{1}", nAddSlotCount, Singleton<UIStringMng>.Instance.GetString( 7146 ) );
			mAddInvenLabel2.text = string.Format( "{0}", nGold );
		}
	}

	//__________________________________________________________________________________________________
	// invent sort
	private void OnSortItems() {
		// The sort button only toggles between Default and Grade, then rebuilds so each slot gets
		// a new key.
		mSortType = ( mSortType != SORT_TYPE.SORT_TYPE_Default ) ? SORT_TYPE.SORT_TYPE_Default : SORT_TYPE.SORT_TYPE_Grade;

		StartCoroutine( RefreshList( true ) );

		m_lbSortType.text = ( mSortType == SORT_TYPE.SORT_TYPE_Default ) ? Singleton<UIStringMng>.Instance.GetString(11437) : Singleton<UIStringMng>.Instance.GetString(11438);
		// The icon spins only while its z rotation is a multiple of 360, so a press during a spin
		// does not start another one.
		if ( m_sprSortIcon ) {
			Vector3 vecRot = m_sprSortIcon.gameObject.transform.localRotation.eulerAngles;
			if ( ( int )vecRot.z % 360 == 0 ) {
				TweenRotation360.Begin( m_sprSortIcon.gameObject, 0.3f, new Vector3( 0, 0, -360 ) );
			}
		}
	}

	/// <summary>
	/// Ascending UniqueID, giving the rebuild a fixed creation order.
	/// </summary>
	private int SortByUniqueID( DnItem a, DnItem b ) {
		if ( a.UniqueID > b.UniqueID ) {
			return 1;
		}
		else if ( a.UniqueID < b.UniqueID ) {
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Builds the grid sort key for a slot from the current sort mode; empty slots and unknown
	/// modes give "empty", which sorts after the numeric keys.
	/// </summary>
	private string SortItem( InvenItem invenItem ) {
		if( invenItem.GetItem() == null ) {
			return "empty";
		}

		switch ( mSortType ) {
			case SORT_TYPE.SORT_TYPE_Default: {
					return SortByDefault( invenItem );
			}
			case SORT_TYPE.SORT_TYPE_Class: {
					return SortByClass( invenItem );
			}
			case SORT_TYPE.SORT_TYPE_Grade: {
					return SortByGrade( invenItem );
			}
			case SORT_TYPE.SORT_TYPE_Enchant: {
					return SortByEnchant( invenItem );
			}
			default: {
					return "empty";
			}
		}
	}

	/// <summary>
	/// Key fields: type group, new flag, usable-by-class flag, 99 - grade, 99 - enchant. The flags
	/// are 0 for new or usable items, so those sort first, and the subtractions make higher grade
	/// and enchant sort earlier. Example: a new, usable grade 3 item with 5 enchants gives
	/// "10_0_0_96_94". Ordering by digits holds while each field keeps two digits.
	/// </summary>
	private string SortByDefault( InvenItem invenItem ) {
		DnItem item = invenItem.GetItem();

		int isClass = DnItem.CheckPermitClass( item.m_nClassID, DnActor.s_LocalActor.State.actorType ) ? 0 : 1;
		int isNew = Task<PlayerTask>.Instance.Inventory.IsNewItem( item.UniqueID ) ? 0 : 1;

		string result = string.Format( "{0}_{1}_{2}_{3}_{4}", ( (int)SORT_TYPE2.SORT_TYPE2_MAX + GetSort2( item ) ).ToString(),
			isNew.ToString(), isClass.ToString(), ( 99 - ( int )item.m_ItemGrade ).ToString(), ( 99 - item.EnchantCount ).ToString() );
        
		return result;
	}

	/// <summary>
	/// Same fields as the default key, with the class flag placed before the new flag.
	/// </summary>
	private string SortByClass( InvenItem invenItem ) {
		DnItem item = invenItem.GetItem();

		int isClass = DnItem.CheckPermitClass( item.m_nClassID, DnActor.s_LocalActor.State.actorType ) ? 0 : 1;
		int isNew = Task<PlayerTask>.Instance.Inventory.IsNewItem( item.UniqueID ) ? 0 : 1;

		string result = string.Format( "{0}_{1}_{2}_{3}_{4}", ( (int)SORT_TYPE2.SORT_TYPE2_MAX + GetSort2( item ) ).ToString(),
			isClass.ToString(), isNew.ToString(), ( 99 - ( int )item.m_ItemGrade ).ToString(), ( 99 - item.EnchantCount ).ToString() );
        
		return result;
	}

	/// <summary>
	/// Grade ranks right after the type group, then new flag, class flag and enchant.
	/// </summary>
	private string SortByGrade( InvenItem invenItem ) {
		DnItem item = invenItem.GetItem();

		int isClass = DnItem.CheckPermitClass( item.m_nClassID, DnActor.s_LocalActor.State.actorType ) ? 0 : 1;
		int isNew = Task<PlayerTask>.Instance.Inventory.IsNewItem( item.UniqueID ) ? 0 : 1;

		string result = string.Format( "{0}_{1}_{2}_{3}_{4}", ( (int)SORT_TYPE2.SORT_TYPE2_MAX + GetSort2( item ) ).ToString(),
			( 99 - ( int )item.m_ItemGrade ).ToString(), isNew.ToString(), isClass.ToString(), ( 99 - item.EnchantCount ).ToString() );
        
		return result;
	}

	/// <summary>
	/// Enchant ranks right after the type group, then new flag, class flag and grade.
	/// </summary>
	private string SortByEnchant( InvenItem invenItem ) {
		DnItem item = invenItem.GetItem();

		int isClass = DnItem.CheckPermitClass( item.m_nClassID, DnActor.s_LocalActor.State.actorType ) ? 0 : 1;
		int isNew = Task<PlayerTask>.Instance.Inventory.IsNewItem( item.UniqueID ) ? 0 : 1;

		string result = string.Format( "{0}_{1}_{2}_{3}_{4}", ( (int)SORT_TYPE2.SORT_TYPE2_MAX + GetSort2( item ) ).ToString(),
			( 99 - item.EnchantCount ).ToString(), isNew.ToString(), isClass.ToString(), ( 99 - ( int )item.m_ItemGrade ).ToString() );
        
		return result;
	}

	/// <summary>
	/// Returns 0 when no type group is chosen, or when the item belongs to the chosen group, so
	/// those items lead; any other item returns its group value from 1 to 9.
	/// </summary>
	private int GetSort2( DnItem kItem ) {
		if ( mSortType2 == SORT_TYPE2.SORT_TYPE2_Default ) {
			return ( int )SORT_TYPE2.SORT_TYPE2_Default;
		}
		SORT_TYPE2 sortType = GetSortType( kItem );
		if ( sortType == mSortType2 ) {
			return ( int )SORT_TYPE2.SORT_TYPE2_Default;
		}
		return (int)sortType;
	}
	/// <summary>
	/// Item type is checked first; only types not listed there fall through to the subtype check,
	/// and anything else is ETC.
	/// </summary>
	private SORT_TYPE2 GetSortType( DnItem kItem ) {
		switch ( kItem.m_ItemType ) {
			case DnItem.ItemType._Weapon: {
					return SORT_TYPE2.SORT_TYPE2_Weapon;
			}
			case DnItem.ItemType._Costume: {
					return SORT_TYPE2.SORT_TYPE2_Costume;
			}
			case DnItem.ItemType._Gem: {
					return SORT_TYPE2.SORT_TYPE2_Gem;
			}
			case DnItem.ItemType._SpecialGem: {
					return SORT_TYPE2.SORT_TYPE2_Gem;
			}
		}
		switch ( kItem.m_ItemSubType ) {
			case DnItem.ItemSubType._Helmet: {
					return SORT_TYPE2.SORT_TYPE2_Helmet;
			}
			case DnItem.ItemSubType._Armor: {
					return SORT_TYPE2.SORT_TYPE2_Armor;
			}
			case DnItem.ItemSubType._Gloves: {
					return SORT_TYPE2.SORT_TYPE2_Gloves;
			}
			case DnItem.ItemSubType._Ring: {
					return SORT_TYPE2.SORT_TYPE2_Ring;
			}
			case DnItem.ItemSubType._Necklace: {
					return SORT_TYPE2.SORT_TYPE2_Necklace;
			}
		}
		return SORT_TYPE2.SORT_TYPE2_ETC;
	}

	/// <summary>
	/// Cancel buttons of the enchant, upgrade and gem equip panels all go back to character mode.
	/// </summary>
	void OnEnchantCancel() {
		ChangeUIType( UI_TYPE.UI_TYPE_CHARACTER );
	}

	void OnUpgradeCancel() {
		ChangeUIType( UI_TYPE.UI_TYPE_CHARACTER );
	}

	void OnEquipGemCancel() {
		ChangeUIType( UI_TYPE.UI_TYPE_CHARACTER );
	}

	/// <summary>
	/// mSelectItem is set before the mode change so the rebuild started by ChangeUIType can keep
	/// the base item out of the materials.
	/// </summary>
	public void OpenEnchant( DnItem item ) {
		mSelectItem = item;
		ChangeUIType( UI_TYPE.UI_TYPE_ENCHANT );
		mEnchantInfo.SetBaseItem( item );
	}

	/// <summary>
	/// The gem equip filter passes mSelectItem to SocketTask, so it is set before the mode change
	/// starts the rebuild.
	/// </summary>
	public void OpenEquipGem( DnItem item ) {
		mSelectItem = item;
		ChangeUIType( UI_TYPE.UI_TYPE_EQUIP_GEM );
		mEquipGemInfo.SetBaseItem( item );
	}

    public void OpenEquipRuneInfo()
    {
        mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Rune);
    }

    public void OpenEuipItemInfo()
    {
        mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Item);
    }

	/// <summary>
	/// BREAKUP and INVEN have no branch in ChangeUIType, RefreshList or OnHelp, so selecting them
	/// leaves the panels as they are and fills the grid with empty slots only.
	/// </summary>
	public enum UI_TYPE {
		UI_TYPE_CHARACTER = 0,
		UI_TYPE_ENCHANT,
		UI_TYPE_UPGRADE,
		UI_TYPE_EQUIP_GEM,
		UI_TYPE_GEM_MIX,
		UI_TYPE_DELETE,
		UI_TYPE_BREAKUP,
		UI_TYPE_INVEN,
	}

	/// <summary>
	/// OnSortItems toggles only between Default and Grade; SortItem also handles Class and Enchant.
	/// </summary>
	private enum SORT_TYPE {
		SORT_TYPE_Default = 0,
		SORT_TYPE_Class,
		SORT_TYPE_Grade,
		SORT_TYPE_Enchant,
	}

	/// <summary>
	/// Values stay below SORT_TYPE2_MAX (10), so MAX plus a value makes a two-digit first key field
	/// from 10 to 19.
	/// </summary>
	private enum SORT_TYPE2 {
		SORT_TYPE2_Default = 0,
		SORT_TYPE2_Weapon,
		SORT_TYPE2_Helmet,
		SORT_TYPE2_Armor,
		SORT_TYPE2_Gloves,
		SORT_TYPE2_Ring,
		SORT_TYPE2_Necklace,
		SORT_TYPE2_Gem,
		SORT_TYPE2_Costume,
		SORT_TYPE2_ETC,
		SORT_TYPE2_MAX,
	}

	public enum eInfoState {
		Item = 0,
		Rune,
	}

	/// <summary>
	/// Switches the visible panels for the new mode and then starts or queues a rebuild, since the
	/// mode decides which items the grid shows. The outgoing mode is kept in mPrevUIType.
	/// </summary>
	public void ChangeUIType( UI_TYPE eUIType ) {
		mPrevUIType = mUIType;
		mUIType = eUIType;

		// Character mode shows equipment info and character slots, clears the base item and puts
		// the delete button's normal sprites and label back.
		if( mUIType == UI_TYPE.UI_TYPE_CHARACTER ) {
			mEquipInfoParent.SetActiveRecursively( true );
            mEquipInfoParentUI.ShowInfo(EquipInfoParentUI.EquipType.Item);
            mEnchantInfo.gameObject.SetActive( false );
			mEquipGemInfo.gameObject.SetActiveRecursively( false );
            m_CharacterSlots.SetActive(true);

			mSelectItem = null;

			mDeleteModeBtn.enabled = true;
			mDeleteItemLabel.text = Singleton<UIStringMng>.Instance.GetString( 7494 );
			DnGameAttribute.ChangeImageButtonSprite( mDeleteModeBtn, "common_ListButton_02", "common_ListButton_N", "common_ListButton_N", "common_ListButton_02" );
			// Removes the effect spawned on entering delete mode.
			Destroy( mDeleteItemBtnEffectObj );
		}
		else if( mUIType == UI_TYPE.UI_TYPE_ENCHANT ) {
			mEquipInfoParent.SetActiveRecursively( false );
			mEnchantInfo.gameObject.SetActive( true );
			mEquipGemInfo.gameObject.SetActiveRecursively( false );
            m_CharacterSlots.SetActive(false);
            
			mDeleteModeBtn.enabled = false;
		}
		else if( mUIType == UI_TYPE.UI_TYPE_UPGRADE ) {
			mEquipInfoParent.SetActiveRecursively( false );
			mEnchantInfo.gameObject.SetActive( false );
			mEquipGemInfo.gameObject.SetActiveRecursively( false );
            m_CharacterSlots.SetActive(false);

			mDeleteModeBtn.enabled = false;
		}
		else if( mUIType == UI_TYPE.UI_TYPE_EQUIP_GEM ) {
			mEquipInfoParent.SetActiveRecursively( false );
			mEnchantInfo.gameObject.SetActive( false );
			mEquipGemInfo.gameObject.SetActiveRecursively( true );
            m_CharacterSlots.SetActive(false);

			mDeleteModeBtn.enabled = false;
		}
		else if( mUIType == UI_TYPE.UI_TYPE_GEM_MIX ) {
			mEquipInfoParent.SetActiveRecursively( false );
			mEnchantInfo.gameObject.SetActive( false );
			mEquipGemInfo.gameObject.SetActiveRecursively( false );
            m_CharacterSlots.SetActive(false);

			mDeleteModeBtn.enabled = false;
		}
		else if( mUIType == UI_TYPE.UI_TYPE_DELETE ) {
			mEnchantInfo.gameObject.SetActive( false );
			mEquipGemInfo.gameObject.SetActiveRecursively( false );
            m_CharacterSlots.SetActive(false);

			mDeleteModeBtn.enabled = true;
			mDeleteList.Clear();
			mDeleteItemLabel.text = Singleton<UIStringMng>.Instance.GetString( 7498 );     
			DnGameAttribute.ChangeImageButtonSprite( mDeleteModeBtn, "common_ListButton_N", "common_ListButton_02", "common_ListButton_02", "common_ListButton_02" );
			
			// The effect is parented to the delete button at a fixed local pose, in the gui layer.
			mDeleteItemBtnEffectObj = SundriesFunc.Instantiate( mDeleteItemBtnEffect );
			if( null != mDeleteItemBtnEffectObj ) {
				SundriesFunc.ChangeLayer( mDeleteItemBtnEffectObj, "gui" );
				mDeleteItemBtnEffectObj.transform.transform.parent = mDeleteModeBtn.transform;
				mDeleteItemBtnEffectObj.transform.localPosition = new Vector3( 0.0f, 0.0f, -10.0f );
				mDeleteItemBtnEffectObj.transform.localRotation = Quaternion.Euler( new Vector3( 90.0f, 0.0f, 0.0f ) );
				mDeleteItemBtnEffectObj.transform.localScale = new Vector3( 260.0f, 270.0f, 270.0f );
			}
		}

		if( m_bRefresh ) {
			++m_nAgainRefreshCount;
		}
		else {
			StartCoroutine( RefreshList( true ) );
		}
	}

	/// <summary>
	/// Spawns the enchant glow under kParent at a fixed local pose in the gui layer; nothing here
	/// destroys it.
	/// </summary>
	public void EnchantProgressEffect( Transform kParent ) {
		GameObject kEnchantEffectObj = SundriesFunc.Instantiate( mEnchantEffect1 );
		if( null == kEnchantEffectObj ) {
			return;
		}

		SundriesFunc.ChangeLayer( kEnchantEffectObj, "gui" );
		kEnchantEffectObj.transform.transform.parent = kParent;
		kEnchantEffectObj.transform.localPosition = new Vector3( -220.0f, -1.0f, -10.0f );
		kEnchantEffectObj.transform.localRotation = Quaternion.Euler( new Vector3( 90.0f, 0.0f, 0.0f ) );
		kEnchantEffectObj.transform.localScale = new Vector3( 320.0f, 320.0f, 320.0f );
	}

	/// <summary>
	/// Restores the outgoing actor's transform, layer and controller while s_LocalActor still
	/// refers to it.
	/// </summary>
	public void ChangeCharPreTask() {
		DisableActorObject();
	}

	/// <summary>
	/// Applies the display setup to the new s_LocalActor and calls RefreshList(null), which skips
	/// the item steps and only starts or queues a rebuild.
	/// </summary>
	public void ChangeCharNextTask() {
		mEquipInfoParentUI.SetActor( DnActor.s_LocalActor );
		EnableActorObject();

		RefreshList( null );
		mChangeChar = false;
		SetInfo();
	}

	private void OnChangeCharNext() {
		mChangeChar = true;

		int charIdx = 0;
		// The index of the current character is taken from the list, or 0 if none matches.
		// Example: 3 characters with the current one at index 2 give next index (2 + 1) % 3 = 0.
		for ( int idx = 0; idx < Task<PlayerTask>.Instance.listCharacters.Count; ++idx ) {
			if ( Task<PlayerTask>.Instance.listCharacters[idx].CharacterUnique == DnActor.s_LocalActor.UniqueID ) {
				charIdx = idx;
			}
		}

		// 다음 
		int nextCharIdx = ( charIdx + 1 ) % Task<PlayerTask>.Instance.listCharacters.Count;
		if ( nextCharIdx >= Task<PlayerTask>.Instance.listCharacters.Count ) {
			return;
		}
		// With a single character the next index points back to the current one, so no request is
		// sent.
		if ( Task<PlayerTask>.Instance.listCharacters[nextCharIdx].CharacterUnique == DnActor.s_LocalActor.UniqueID ) {
			return;
		}

		DnReqCharChangeCurrentChar kPacket = new DnReqCharChangeCurrentChar();
		kPacket.m_nChangeCharacterUnique = Task<PlayerTask>.Instance.listCharacters[nextCharIdx].CharacterUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR, new object[] { kPacket } );
	}

	private void OnChangeCharPre() {
		mChangeChar = true;

		int charIdx = 0;
		for ( int idx = 0; idx < Task<PlayerTask>.Instance.listCharacters.Count; ++idx ) {
			if ( Task<PlayerTask>.Instance.listCharacters[idx].CharacterUnique == DnActor.s_LocalActor.UniqueID ) {
				charIdx = idx;
			}
		}

		// Count is added before subtracting so the value stays non-negative: with 3 characters and
		// the current one at index 0, (3 + 0 - 1) % 3 = 2.
		int nextCharIdx = ( Task<PlayerTask>.Instance.listCharacters.Count + charIdx - 1 ) % Task<PlayerTask>.Instance.listCharacters.Count;
		if ( nextCharIdx >= Task<PlayerTask>.Instance.listCharacters.Count ) {
			return;
		}
		if ( Task<PlayerTask>.Instance.listCharacters[nextCharIdx].CharacterUnique == DnActor.s_LocalActor.UniqueID ) {
			return;
		}

		DnReqCharChangeCurrentChar kPacket = new DnReqCharChangeCurrentChar();
		kPacket.m_nChangeCharacterUnique = Task<PlayerTask>.Instance.listCharacters[nextCharIdx].CharacterUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR, new object[] { kPacket } );
	}

	/// <summary>
	/// Opens the help page for the current mode; delete, breakup and inventory modes have none.
	/// </summary>
	void OnHelp() {
		if ( null == Task<OperatorTask>.Instance ) {
			return;
		}

		switch ( mUIType ) {
			case UI_TYPE.UI_TYPE_CHARACTER: {
					Task<OperatorTask>.Instance.OnUIHelp( "Inventory" );
			}
			break;

			case UI_TYPE.UI_TYPE_ENCHANT: {
					Task<OperatorTask>.Instance.OnUIHelp( "Enchant" );
			}
			break;

			case UI_TYPE.UI_TYPE_UPGRADE: {
					Task<OperatorTask>.Instance.OnUIHelp( "Upgrade" );
			}
			break;

			case UI_TYPE.UI_TYPE_EQUIP_GEM: {
					Task<OperatorTask>.Instance.OnUIHelp( "Gem_Equip" );
			}
			break;

			case UI_TYPE.UI_TYPE_GEM_MIX: {
					Task<OperatorTask>.Instance.OnUIHelp( "Gem_Mix" );
			}
			break;
		}
	}

	/// <summary>
	/// Shows the current character's index only in character mode and only when there is more than
	/// one character.
	/// </summary>
	void SetCharNum() {
		if ( mUIType != UI_TYPE.UI_TYPE_CHARACTER ) {
			mCharNumObj.SetActiveRecursively( false );
			return;
		}

		if ( DnActor.s_LocalActor == null ) {
			return;
		}

		int charIndex = Task<PlayerTask>.Instance.GetCharIndex( DnActor.s_LocalActor.UniqueID );
		mCharNumLabel.text = charIndex.ToString();

		if ( Task<PlayerTask>.Instance.listCharacters.Count == 1 ) {
			mCharNumObj.SetActiveRecursively( false );
		}
		else {
			mCharNumObj.SetActiveRecursively( true );
		}
	}

	/// <summary>
	/// Weapons match a material by item type; other items match by subtype. Example: a helmet base
	/// accepts any material whose subtype is helmet.
	/// </summary>
	public static bool CheckEnchantNUpgradeCondition( DnItem baseItem, DnItem matItem ) {
		if ( baseItem.m_ItemType == DnItem.ItemType._Weapon && baseItem.m_ItemType == matItem.m_ItemType ) {
			return true;
		}
		else if ( baseItem.m_ItemType != DnItem.ItemType._Weapon && baseItem.m_ItemSubType == matItem.m_ItemSubType ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Renames slots SLOT_1, SLOT_2 and so on in the order the grid sorted them.
	/// </summary>
	public void UpdateSortedItemList( List<Transform> SortedItemList ) {
		int SubIndex = 0;
		foreach( Transform child in SortedItemList ) {
			child.name = string.Format( "SLOT_{0}", ++SubIndex );
		}
	}

	public EquipInfoParentUI.EquipType GetEquipType() {
		return mEquipInfoParentUI.equipType;
	}	

	public void OnRes_ChangeAvatar( bool isShow ) {
		mEquipInfoParentUI.OnRes_ChangeAvatar( isShow );
	}

}
