/*
 * Shows the details of one dungeon stage and lets the player step to neighbouring stages or go on
 * to party setup. Init caches a stage row and its clear record and stores the table ID on
 * DungeonTask. RefreshDisp then reads that cached state to fill the labels, the instant-clear
 * button, three star reward slots, a drop-item grid built at once and a monster grid built by a
 * coroutine at end of frame. Init must therefore run before RefreshDisp or PrevOpen. While its
 * label is active, Update keeps the instant-clear counter text current, and hiding the UI destroys
 * the built grid entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnterDungeonStageInfoUI : MonoBehaviour {
	/// <summary>
	/// Only Awake assigns this. When it is null, Instance asks UIMng to load the UI by name and
	/// then returns it, so the result can still be null if that load created no instance.
	/// </summary>
	private static EnterDungeonStageInfoUI m_Instance = null;
	public static string _MY_NAME	= "EnterDungeonStageInfoUI";
	public static bool _IS_INSTANCED {
		get {
			return m_Instance != null;
		}
	}
	public static EnterDungeonStageInfoUI Instance {
		get {
			if( m_Instance == null && Singleton<UIMng>.Instance != null ) {
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// Count sizes mStageInfoLabel. Awake binds each value to the child label named after the value
	/// plus one, so Level finds 1_Description and Cost finds 4_Description.
	/// </summary>
	public enum eStageInfoType {
		Level=0,
		MonsterAttribute,
		EXP,
		Cost,
		Count,
	}

	/// <summary>
	/// RefreshDisp indexes slots 0 to 2, so this inspector array needs at least three entries. Slot
	/// i stands for clear rank i+1.
	/// </summary>
	public MissionRewardItemInStageInfoUI[]		mRewardItemArray;
	private	THdungeonset						mDungeonsetItem;
	private DungeonClearInfo					mDungeonClearinfo;
	private UILabel								mStageTitleLabel;
	private UILabel								encourageLevelLabel;
	private UILabel								myLevelLabel;
	private UILabel								mStageDescriptionLabel;
	private UILabel[]							mStageInfoLabel	= new UILabel[(int)( eStageInfoType.Count )];
	private UIDraggablePanel					mStageDropItemDragPanel;
	private UIGrid								mStageDropItemGrid;
	/// <summary>
	/// A template row kept inactive in the hierarchy; each drop entry is a clone of it.
	/// </summary>
	private GameObject							mStageDropItemDO;
	private List<GameObject>					mStageDropItemList	= new List<GameObject>();
	private UIDraggablePanel					mMonterDragPanel;
	private UIGrid								mMonsterGrid;
	/// <summary>
	/// A prefab loaded from resources rather than a scene child; monster entries are created from
	/// it under mMonsterGrid.
	/// </summary>
	private GameObject							mMonsterDO;
	private List<GameObject>					mMonsterList	= new List<GameObject>();
	private UILabel								mImmediateClearTime;
	private UIImageButton						mImmediateClearBtn;
	private GameObject							mBtnPrevStageObj;
	private GameObject							mBtnNextStageObj;
	public GameObject							missionEliteBox;
	public UILabel								missionEliteRewardTitle;
	public UILabel								missionEliteRewardText;

	private GameObject							m_objRewardItemUI;

	/// <summary>
	/// Registers the singleton and binds the child lookups by name. The later methods use these
	/// references without null checks.
	/// </summary>
	private void Awake() {
		m_Instance = this;
		mStageTitleLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "StageTitleLabel" );
		encourageLevelLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "EncourageLevel" );
		myLevelLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "MyLevel" );
		GameObject objDungeonDesc = SundriesFunc.FindChildObject( gameObject, "DungeonDescription" );
		mStageDescriptionLabel = SundriesFunc.GetComponentInChildren<UILabel>( objDungeonDesc, "StageDescription" );

		for( int i = 0; i < (int)( eStageInfoType.Count ); ++i ) {
			mStageInfoLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>( objDungeonDesc, string.Format( "{0}_Description", i+1 ) );
		}

		GameObject obj = SundriesFunc.FindChildObject( this.gameObject, string.Format( "StageDropItemDragPanel" ) );
		mStageDropItemDragPanel = obj.GetComponent<UIDraggablePanel>();
		mStageDropItemGrid		= SundriesFunc.GetComponentInChildren<UIGrid>( obj, "Grid" );
		mStageDropItemDO		= SundriesFunc.FindChildObject( obj, "StageDropItem" );

		obj = SundriesFunc.FindChildObject( this.gameObject, string.Format( "MonsterDragPanel" ) );
		mMonterDragPanel		= obj.GetComponent<UIDraggablePanel>();
		mMonsterGrid			= SundriesFunc.GetComponentInChildren<UIGrid>( obj, "MonsterGrid" );
		mMonsterDO				= Singleton<EtResMng>.Instance.Load<GameObject>( "UI/StageMonsterDragItem" );

		mImmediateClearBtn		= SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "SimulationButton" );
		mImmediateClearTime		= SundriesFunc.GetComponentInChildren<UILabel>( mImmediateClearBtn.gameObject, "TimeLabel" );
		mBtnPrevStageObj		= SundriesFunc.FindChildObject( gameObject, "Btn_PrevStage" );
		mBtnNextStageObj		= SundriesFunc.FindChildObject( gameObject, "Btn_NextStage" );

		m_objRewardItemUI		= Singleton<EtResMng>.Instance.Load<GameObject>( "UI/ItemUI" );
	}

	public void OnEnabel() {
		SundriesFunc.SetActivate( mMonsterDO, false, true, true );
		SundriesFunc.SetActivate( mStageDropItemDO, false, true, true );
	}

	public void OnDisabel() {
		DropItemDragListClear();
		MonsterDragListClear();
	}

	void Update() {
		// The label is hidden for nest and raid dungeons, and then the counter text is left as it
		// is.
		if( mImmediateClearTime.gameObject.activeSelf == false ) {
			return;
		}

		// At the cap no refill is pending, so max/max is shown without a timer.
		if( Task<TimeCountTask>.Instance.IsFullCount( eTIME_COUNT.CLEAR_INSTANCE ) ) {
			int nMaxCount	= Task<TimeCountTask>.Instance.GetMaxCount( eTIME_COUNT.CLEAR_INSTANCE );
			mImmediateClearTime.text	= string.Format( "{0}/{1}", nMaxCount, nMaxCount );
			return;
		}

		int nCurCount	= Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.CLEAR_INSTANCE );
		int nMaxCountt	= Task<TimeCountTask>.Instance.GetMaxCount( eTIME_COUNT.CLEAR_INSTANCE );
		// The remaining seconds are split into hours, minutes and seconds; for example 3725
		// seconds gives 1, 2 and 5, shown as (01:02:05) after cur/max.
		System.TimeSpan	kSpan = new System.TimeSpan( 0, 0, Task<TimeCountTask>.Instance.GetRemainUpdteSeconds( eTIME_COUNT.CLEAR_INSTANCE ) );
		mImmediateClearTime.text	= string.Format( "{0}/{1} ({2:00}:{3:00}:{4:00})", nCurCount, nMaxCountt, kSpan.Hours, kSpan.Minutes, kSpan.Seconds );
	}

	public void Open( int stageTableID ) {
		THdungeonset getDungeonsetItem = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( stageTableID );

		Open( getDungeonsetItem );
	}

	/// <summary>
	/// Like Open(int), this ends in Open, so it also shows and refreshes the UI, unlike
	/// Init(THdungeonset).
	/// </summary>
	public void Init( int nStageTableID ) {
		THdungeonset getDungeonsetItem	= Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( nStageTableID );

		Open( getDungeonsetItem );
	}

	public void Open( THdungeonset getDungeonsetItem ) {
		Init( getDungeonsetItem );

		ShowUI( true );
		RefreshDisp();
	}

	/// <summary>
	/// Stores the stage row and its clear record and sets DungeonTask.DungeonTableID, which other
	/// code shares. RefreshDisp depends on this running first. The argument must not be null, while
	/// the clear record may be null, which RefreshDisp checks.
	/// </summary>
	public void Init( THdungeonset getDungeonsetItem ) {
		Task<DungeonTask>.Instance.DungeonTableID	= getDungeonsetItem.TableID;
		mDungeonsetItem				= getDungeonsetItem;
		mDungeonClearinfo			= Task<DungeonTask>.Instance.GetDungeonClearInfo( mDungeonsetItem.TableID );
	}

	/// <summary>
	/// Reshows the stage last passed to Init, rebuilding the display from that cached state.
	/// </summary>
	public void PrevOpen() {
		ShowUI( true );
		RefreshDisp();
	}

	private void RefreshDisp() {
		int dungeonTableID				= mDungeonsetItem.TableID;

		mStageTitleLabel.text			= Singleton<UIStringMng>.Instance.GetString( mDungeonsetItem._Name );
		encourageLevelLabel.text		= string.Format( "{0}:{1}", Singleton<UIStringMng>.Instance.GetString( 11415 ), mDungeonsetItem._Power );
		myLevelLabel.text				= string.Format( "{0}:{1}", Singleton<UIStringMng>.Instance.GetString( 11416 ), DnActor.s_LocalActor.BattlePoint );
		mStageDescriptionLabel.text		= Singleton<UIStringMng>.Instance.GetString( mDungeonsetItem._Description );
		mStageInfoLabel[(int)( eStageInfoType.Level )].text		= string.Format( "{0} : {1}", Singleton<UIStringMng>.Instance.GetString( 7410 ), mDungeonsetItem._Power );
		mStageInfoLabel[(int)( eStageInfoType.MonsterAttribute )].text	= string.Format( "{0} : {1}", Singleton<UIStringMng>.Instance.GetString( 7411 ), Singleton<UIStringMng>.Instance.GetStringFormat( mDungeonsetItem._Element ) );

		THdungeonmonster kMonster	= Singleton<DnTableMng>.Instance.GetItem<THdungeonmonster>( mDungeonsetItem.TableID );
		mStageInfoLabel[(int)( eStageInfoType.EXP )].text		= string.Format( "{0} : {1}", Singleton<UIStringMng>.Instance.GetString( 9282 ), kMonster._MaxBattleEXP );
		mStageInfoLabel[(int)( eStageInfoType.Cost )].text		= string.Format( "{0} : {1}", Singleton<UIStringMng>.Instance.GetString( 9283 ), Singleton<UIStringMng>.Instance.GetStringFormat( 9285, mDungeonsetItem._KeyCount ) );

		// These checks take no stage argument; they run after Init has stored this stage's table
		// ID on DungeonTask.
		if( Task<DungeonTask>.Instance.IsNestDungeon() == true || Task<DungeonTask>.Instance.IsRaidDungeon() == true ) {
			mImmediateClearBtn.gameObject.SetActive( false );
			mImmediateClearTime.gameObject.SetActive( false );
		}
		else {
			// Outside nest and raid dungeons the button and counter always show, but the button is
			// enabled only at clear rank 3. Rank 2, or no clear record, leaves it visible and
			// disabled.
			if( mDungeonClearinfo != null && mDungeonClearinfo.m_nClearRank == 3 ) {
				mImmediateClearBtn.enabled = true;
				mImmediateClearBtn.gameObject.SetActive( true );
				mImmediateClearTime.gameObject.SetActive( true );
			}
			else {
				mImmediateClearBtn.enabled = false;
				mImmediateClearBtn.gameObject.SetActive( true );
				mImmediateClearTime.gameObject.SetActive( true );
			}
		}

		// Started by name, the coroutine clears the old monster entries at once and builds the new
		// ones at end of frame. The drop items below are built synchronously, before that happens.
		StartCoroutine( "SetAddMonsterDragPanel" );
		SetAddDropItemDragPanel();
		SetBtnMoveStage();

		//엘리트 던전.
		if( Task<DungeonTask>.Instance.IsEliteDungeon( mDungeonsetItem._Theme ) == true ) {
			missionEliteBox.SetActive( true );
			missionEliteRewardTitle.text = Singleton<UIStringMng>.Instance.GetString( 11299 );
			missionEliteRewardText.text = Singleton<UIStringMng>.Instance.GetString( 11300 );

			// Elite stages turn off all three star reward slots and show the elite box instead.
			for( int i = 0; i < 3; ++i ) {
				mRewardItemArray[i].DipsOff();
			}
		}
		else {
			missionEliteBox.SetActive( false );

			for( int i = 0; i < 3; ++i ) {
				// Slot i stands for rank i+1 and is marked achieved when i is below the clear
				// rank. Rank 2 marks slots 0 and 1 but not 2, and with no clear record none are
				// marked.
				mRewardItemArray[i].Init( dungeonTableID, i+1, ( ( mDungeonClearinfo != null ) && ( i < mDungeonClearinfo.m_nClearRank ) ) == true );
				mRewardItemArray[i].DIsp();
			}
		}
	}

	private void SetAddDropItemDragPanel() {
		// The template stays inactive, so each clone below is activated explicitly.
		SundriesFunc.SetActivate( mStageDropItemDO, false, true, true );

		if( mStageDropItemList.Count != 0 ) {
			DropItemDragListClear();
		}

		UISprite iconSprite		= null;
		UISprite setSprite		= null;
		UISprite backSprite		= null;
		UILabel nameLabel		= null;

		EtTable kTable			= Singleton<DnTableMng>.Instance.GetTable( "dungeonitemdrop" );
		// Selects the dungeonitemdrop rows whose _DungeonID equals this stage's table ID; a null
		// result leaves the grid empty.
		List<ITableHeader> kList	= kTable.Value2ItemList<int>( "_DungeonID", mDungeonsetItem.TableID );
		if( kList != null ) {
			foreach( THdungeonitemdrop dropItem in kList ) {
				if( dropItem == null ) {
					continue;
				}

				GameObject pObj			= SundriesFunc.Instantiate( mStageDropItemDO );
				SundriesFunc.SetActivate( pObj, true, true, true );

				iconSprite				= SundriesFunc.GetComponentInChildren<UISprite>(pObj, "Icon");
				setSprite				= SundriesFunc.GetComponentInChildren<UISprite>(pObj, "Set");
				backSprite				= SundriesFunc.GetComponentInChildren<UISprite>(pObj, "back");
				nameLabel				= SundriesFunc.GetComponentInChildren<UILabel>(pObj, "Label");

				//아이템 UI 생성.
				GameObject pRewardItemUI	= SundriesFunc.Instantiate( m_objRewardItemUI ) as GameObject;
				pRewardItemUI.transform.parent			= pObj.transform;
				pRewardItemUI.transform.localPosition	= new Vector3( 0.0f, 0.0f, -10.0f );
				ItemUI kItemUI			= SundriesFunc.GetComponentInChildren<ItemUI>( pRewardItemUI, "ItemUI(Clone)", false );

				THitem pkItem			= Singleton<DnTableMng>.Instance.GetItem<THitem>( dropItem._ItemID );
				// An item ID that resolves in the item table is shown through the item widget, and
				// the generic sprites are hidden. Otherwise the icon, set mark, grade backing and
				// type name are built from the row's type fields, and the widget is hidden.
				if( pkItem != null ) {
					iconSprite.gameObject.SetActive( false );
					setSprite.gameObject.SetActive( false );
					backSprite.gameObject.SetActive( false );
					nameLabel.gameObject.SetActive( false );

					kItemUI.SetItem( pkItem );
				}
				else {
					iconSprite.spriteName		= DnGameAttribute.GetItemIconImgName( (DnItem.ItemType)( (byte)dropItem._ItemType ), (DnItem.ItemSubType)dropItem._ItemSubType );
					setSprite.enabled			= dropItem._SetYN;
					backSprite.spriteName		= DnGameAttribute.GetRuneGradeColorSprite( (DnItem.ItemGrade)dropItem._ItemGrade );
					backSprite.transform.localPosition = Vector3.zero;
					nameLabel.text				= DnGameAttribute.GetItemTypeName( (DnItem.ItemType)( (byte)dropItem._ItemType ), (DnItem.ItemSubType)dropItem._ItemSubType );
				
					kItemUI.SetInvisible();
				}

				SundriesFunc.RemoveComponent( pObj, "UIPanel" );

				pObj.transform.parent = mStageDropItemGrid.gameObject.transform;
				pObj.transform.localPosition = Vector3.zero;
				pObj.transform.localScale = Vector3.one;
				mStageDropItemList.Add( pObj );
			}
		}

		mStageDropItemGrid.repositionNow = true;
		mStageDropItemDragPanel.ResetPosition();

		// Dragging is enabled only past four entries; for example five drops can scroll, while
		// four stay fixed.
		if( mStageDropItemList.Count > 4 ) {
			mStageDropItemDragPanel.enabled = true;
		}
		else {
			mStageDropItemDragPanel.enabled = false;
		}
	}

	IEnumerator SetAddMonsterDragPanel() {
		if( mMonsterList.Count != 0 ) {
			MonsterDragListClear();
		}

		UISprite monsterIcon	= null;
		UISprite monsterBorder	= null;

		// Clearing happens as soon as the coroutine starts, but building waits until end of frame.
		yield return new WaitForEndOfFrame();

		if( Task<DungeonTask>.Instance.IsEliteDungeon( mDungeonsetItem._Theme ) == true ) {
			// Elite stages get a single placeholder entry with a question icon in place of the
			// real monster list.
			GameObject pObj1	= SundriesFunc.Instantiate(mMonsterDO);
			monsterIcon			= SundriesFunc.FindChildObject( pObj1, string.Format( "MonsterIcon" ) ).GetComponent<UISprite>();
			monsterIcon.spriteName	= "question";
			monsterIcon.MakePixelPerfect();

			pObj1.GetComponent<StageMonsterDragItem>().MakeAsElite();

			pObj1.transform.parent = mMonsterGrid.transform;
			pObj1.transform.localPosition = Vector3.zero;
			pObj1.transform.localScale = Vector3.one;
			mMonsterList.Add( pObj1 );
		}
		else {
			// _MonsterID is a ';'-separated ID list; an empty entry, such as a trailing ';', is
			// skipped.
			string strSplite		= mDungeonsetItem._MonsterID.ToString();
			string[] monsterIDArr	= strSplite.Split(';');
			CollectionTask.MonsterCollection pkCollection	= null;
			for( int i = 0; i < monsterIDArr.Length; ++i ) {
				if( mMonsterDO == null ) {
					Debug.LogError( "didn't find MonsterDragItem" );
				}

				if( string.IsNullOrEmpty( monsterIDArr[i] ) ) {
					continue;
				}

				// For example, 101;102; yields two entries, for monsters 101 and 102.
				int monsterID		= int.Parse( monsterIDArr[i] );

				GameObject pObj1	= NGUITools.AddChild( mMonsterGrid.gameObject, mMonsterDO );
				StageMonsterDragItem	kScript	= pObj1.GetComponent<StageMonsterDragItem>();
				if( null != kScript ) {
					kScript.Set( monsterID );
				}

				mMonsterList.Add(pObj1);
			}
		}

		mMonsterGrid.repositionNow = true;
		mMonterDragPanel.ResetPosition();

		// Monster entries become draggable only past six.
		if( mMonsterList.Count > 6 ) {
			mMonterDragPanel.enabled = true;
		}
		else {
			mMonterDragPanel.enabled = false;
		}

		yield return null;
	}

	/// <summary>
	/// Destroys the entries at once rather than at frame end, so the old ones are gone before new
	/// ones are added under the same grid.
	/// </summary>
	private void DropItemDragListClear() {
		if( mStageDropItemList.Count >0 ) {
			for( int i = 0; i < mStageDropItemList.Count; ++i ) {
				DestroyImmediate( mStageDropItemList[i] );
			}
			mStageDropItemList.Clear();
		}
	}

	/// <summary>
	/// Same pattern, for the monster entries.
	/// </summary>
	private void MonsterDragListClear() {
		if( mMonsterList.Count > 0 ) {
			for( int i = 0; i < mMonsterList.Count; ++i ) {
				DestroyImmediate( mMonsterList[i] );
			}
			mMonsterList.Clear();
		}
	}

	private void SetBtnMoveStage() {
		SundriesFunc.SetActivate( mBtnPrevStageObj, CanMoveStage( "Prev" ), true, true );
		SundriesFunc.SetActivate( mBtnNextStageObj, CanMoveStage( "Next" ), true, true );
	}

	/// <summary>
	/// Neighbouring stages are reached by stepping the table ID by one within a theme. Prev is
	/// allowed when the ID is above the theme minimum and ID-1 is enterable. In a theme spanning
	/// 101 to 110, stage 101 has no Prev, and 105 has Prev if 104 can be entered. Any argument
	/// other than Prev is checked as Next.
	/// </summary>
	private bool CanMoveStage( string str ) {
		if( str == "Prev" ) {
			if( mDungeonsetItem.TableID > Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( mDungeonsetItem._Theme, true ) ) {
				if( Task<DungeonTask>.Instance.CanEnterStage( mDungeonsetItem.TableID - 1)) {
					return true;
				}
			}
		}
		else {
			if( mDungeonsetItem.TableID < Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( mDungeonsetItem._Theme, false ) ) {
				if( Task<DungeonTask>.Instance.CanEnterStage( mDungeonsetItem.TableID + 1 ) ) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Repeats the CanMoveStage checks using the clicked object's name; any name other than
	/// Btn_PrevStage moves forward. It calls Init and RefreshDisp without ShowUI, so visibility is
	/// unchanged.
	/// </summary>
	private void MoveStage( GameObject obj ) {
		if( obj.name == "Btn_PrevStage" ) {
			if( mDungeonsetItem.TableID > Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( mDungeonsetItem._Theme, true ) ) {
				if( Task<DungeonTask>.Instance.CanEnterStage( mDungeonsetItem.TableID - 1 ) == false ) {
					return;
				}

				THdungeonset dungeonsetItem = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( mDungeonsetItem.TableID - 1 );
				if( dungeonsetItem == null ) {
					Debug.LogError( "Get THdungeonset Error" );
				}
				else {
					Init( dungeonsetItem );
					RefreshDisp();
				}
			}
		}
		else {
			if( ( mDungeonsetItem.TableID < Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( mDungeonsetItem._Theme, false ) ) == true ) {
				if( Task<DungeonTask>.Instance.CanEnterStage( mDungeonsetItem.TableID + 1 ) == false ) {
					Debug.Log( "NextDungeeon is Locked" );
					return;
				}

				THdungeonset dungeonsetItem	= Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( mDungeonsetItem.TableID + 1 );
				if( dungeonsetItem == null ) {
					Debug.LogError( "Get THdungeonset Error" );
				}
				else {
					Init( dungeonsetItem );
					RefreshDisp();
				}
			}
		}
	}

	/// <summary>
	/// Hiding destroys both grids' entries. Showing builds nothing itself, so callers follow it
	/// with RefreshDisp.
	/// </summary>
	private void ShowUI( bool bEnable ) {
		if( bEnable == false ) {
			DropItemDragListClear();
			MonsterDragListClear();
		}

		DnGUITools.SetActive( gameObject, bEnable );
	}

	public void OnClose() {
		ShowUI( false );
	}

	/// <summary>
	/// Opens the party UI when an instance is available, then hides this UI in either case.
	/// </summary>
	public void OnNextButton() {
		if( EnterDungeonPartyUI.Instance ) {
			EnterDungeonPartyUI.Instance.Open( true, false );
		}

		ShowUI( false );
	}

	//도움말.
	private void OnHelp() {
		Task<OperatorTask>.Instance.OnUIHelp( "DungeonInfo" );
	}
}
