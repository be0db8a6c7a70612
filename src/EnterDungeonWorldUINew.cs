/*
 * Runs the dungeon world-map screen. It picks a starting theme from saved and best-cleared
 * progress, marks up to four theme-group buttons, spawns a map prefab for the current theme, and
 * lays out the page dots and title labels for the themes in that theme's group. Open runs ShowUI,
 * Init, SetBtnThemeGroup and then OpenThemeGroup(int), and every navigation path (group buttons,
 * prev/next arrows, normal/elite toggles) ends in that same method. The static flags
 * bNowEliteTheme and bCanElite outlive each opening. Elite theme and group IDs are the normal ones
 * shifted by ELITE_THEME_GAP. The raid and nest buttons hide this screen and open their own select
 * screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EnterDungeonWorldUINew : MonoBehaviour
{	
	/// <summary>
	/// Number of BTN_ThemeGroup_1 to BTN_ThemeGroup_4 children that SetBtnThemeGroup walks; groups
	/// numbered above this get no button.
	/// </summary>
	public const int m_MaxThemeBtnCount = 4;
	/// <summary>
	/// Indexes m_eThemeGroup: slot 0 holds the group of the last played theme, slot 1 the group of
	/// the best-cleared theme.
	/// </summary>
	public enum	ThemeState
	{
		LastPlay = 0,
		BestClear,
	}
	
	public static string					_MY_NAME  = "EnterDungeonWorldUINew";
	private static EnterDungeonWorldUINew	m_Instance = null;
	public static	bool					_IS_INSTANCED    { get { return m_Instance != null; } }
	/// <summary>
	/// The getter only asks UIMng.LoadDeactiveUI to load this UI by _MY_NAME. m_Instance is set
	/// solely in Awake, so the returned value is whatever Awake has registered by then and can
	/// still be null.
	/// </summary>
	public static   EnterDungeonWorldUINew	Instance
	{
		get
		{
			if( m_Instance == null )
			{
				if( Singleton<UIMng>.Instance != null )
					Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			}
			return m_Instance;
		}
	}
	
	
	private EnterDungeonThemeUI mThemeUI;
	private UILabel m_ThemeGroupLabel;		//테마 그룹 이름 라벨
	private UILabel m_ThemeLabel;			//테마 타이틀 라벨
	
	private GameObject mPanelMain;			// ThemaUI를 추가할 컨테이너
	
	// Btn
	private GameObject m_BtnMovePrevTheme;	//이전 테마로 가기 버튼
	private GameObject m_BtnMoveNextTheme;	//다음 테마로 가기 버튼
	private GameObject raidBtnObj;			// 레이드 버튼
	private GameObject nestBtnObj;			// 둥지 버튼
	
	// page sprite object
	private GameObject m_PageParent;		// page Sprite Object call 해줄 부모 오브젝트
	private GameObject m_PageSpriteObj;		// page Sprite Object 
	private List<GameObject> pageSpObjList = new List<GameObject>();
	
	private GameObject m_SelectBtnObj;		// 현재 선택중인 버튼
	/// <summary>
	/// Holds -1 until Init sets it to the best-play theme. OpenThemeGroup overwrites it on every
	/// theme change, and MoveTheme steps it by one.
	/// </summary>
	private int mCurThemeID = -1;			// 현재 기준 테마 ID
	
	private UISprite m_BackGroundSprite;	// 뒷 배경
	
	/// <summary>
	/// Group IDs indexed by ThemeState; written in Init and not read anywhere else in this class.
	/// </summary>
	private int[] m_eThemeGroup = new int[2];
	
	// 테마 보상 마지막 스테이지 별3개
	private ThemeGroupStarReward themeGroupStarReward;
	
	private int mLastPlayThemeID = 0;		// 클래스가 들고 있는 Last Play Theme ID
	private int mBestPlayThemeID = 0;		// Clear Open Theme ID
	
	/// <summary>
	/// Background tint that GetBackGroundSpriteName applies while elite mode is on; normal mode
	/// resets it to white.
	/// </summary>
	static private Color	ELETE_COLOR  	 	   = new Color( 1f, 0.36f, 0.5f );	// 엘리트 던전 컬러
	
	/// <summary>
	/// OpenThemeGroup falls back to this theme ID when the requested theme row is missing.
	/// </summary>
	public	const	int		ELITE_THEME_START_IDX  = 1001;			// 가장먼저나는 엘리트  키값
	/// <summary>
	/// Added to a normal theme or group ID to get its elite counterpart, e.g. theme 5 maps to elite
	/// theme 1005 and group 2 to elite group 1002.
	/// </summary>
	public	const	int		ELITE_THEME_GAP		   = 1000;
	
	/// <summary>
	/// Static, so the chosen mode carries over to the next Open; only OpenEliteTheme and
	/// OpenNormalTheme change it.
	/// </summary>
	private static	bool	bNowEliteTheme		   = false;			// 현재 선택된 버튼이 엘리트 + ( LastPlayID 불일치 )
	/// <summary>
	/// Recomputed by CheckCanEliteDungeon on each normal-mode theme open and forced true while
	/// elite mode is on; OpenEliteTheme refuses to switch while it is false.
	/// </summary>
	private static	bool	bCanElite			   = false;			// 엘리트 던젼을 열수있는곳까지 왔는가?
	
	/// <summary>
	/// OpenThemeGroup marks whichever of these two toggle buttons matches the current mode as
	/// selected, and shows the lock on btnElite while bCanElite is false.
	/// </summary>
	public EnterDungeonWorldEliteButton btnNormal;
	public EnterDungeonWorldEliteButton btnElite;
		
	void Awake()
	{
		m_Instance = this;
		
		// Widgets are found by child name, so renaming any of these children in the prefab leaves
		// the matching field null.
		GameObject goeThemeTitle    = SundriesFunc.FindChildObject( this.gameObject, "ThemeTitle" );
		m_ThemeGroupLabel			= SundriesFunc.GetComponentInChildren<UILabel>( goeThemeTitle, "ThemeGroupLabel" );
		m_ThemeLabel				= SundriesFunc.GetComponentInChildren<UILabel>( goeThemeTitle, "ThemeLabel" );
		
		GameObject goeMoveBtn       = SundriesFunc.FindChildObject( this.gameObject, "Btns" );
		m_BtnMovePrevTheme			= SundriesFunc.FindChildObject( goeMoveBtn, "BTN_MovePrevTheme" );
		m_BtnMoveNextTheme			= SundriesFunc.FindChildObject( goeMoveBtn, "BTN_MoveNextTheme" );
		raidBtnObj					= SundriesFunc.FindChildObject( goeMoveBtn, "Button_Raid" );
		nestBtnObj					= SundriesFunc.FindChildObject( goeMoveBtn, "Button_Nest" );
		
		m_PageParent				= SundriesFunc.FindChildObject( this.gameObject, "Page" );
		m_PageSpriteObj				= SundriesFunc.FindChildObject( m_PageParent, "PageSprite" );
		
		m_BackGroundSprite			= SundriesFunc.FindChildObject( this.gameObject, "BackGroundSprite" ).GetComponent<UISprite>();
		mPanelMain					= SundriesFunc.FindChildObject( this.gameObject, "Panel_Main" );
		
		this.themeGroupStarReward = SundriesFunc.GetComponentInChildren<ThemeGroupStarReward>(this.gameObject, "ThemeGroupStarReward");
		
		// Starts hidden; the screen becomes visible only through Open calling ShowUI(true).
		DnGUITools.SetActive(this.gameObject, false);
	}
	
	void OnDestroy()
	{
		// Clearing the static lets Instance reload the UI through UIMng after this object is
		// destroyed.
		m_Instance = null;
		
		m_ThemeGroupLabel			= null;
		m_ThemeLabel				= null;
		
		m_BtnMovePrevTheme			= null;
		m_BtnMoveNextTheme			= null;
		
		m_PageParent				= null;
		m_PageSpriteObj				= null;
	}
	
	public void Open()
	{
		// The order matters: Init must set mCurThemeID before SetBtnThemeGroup reads it to mark
		// the buttons, and OpenThemeGroup then builds the view for that same theme.
		this.ShowUI(true);
		
		this.Init();
		this.SetBtnThemeGroup();
		
		this.OpenThemeGroup( mCurThemeID );
	}
	
	void Init()
	{
		// The saved theme is stored per player under a key built from PlayerPrefsUniqueKey, so
		// each player has a separate last-played theme.
		if ( PlayerPrefs.HasKey( DnGameAttribute.PlayerPrefsUniqueKey() + "_ThemeID" ) )
		{
			this.mLastPlayThemeID			= Task<DungeonTask>.Instance.LoadThemeID();
			this.m_eThemeGroup[ (int)ThemeState.LastPlay ] = Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( mLastPlayThemeID );
		}
		else
		{
			// With no saved key, mLastPlayThemeID still holds its current value (0 on a first
			// open), and the first theme of that value's group is taken as last played.
			this.m_eThemeGroup[ (int)ThemeState.LastPlay ] = Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID(this.mLastPlayThemeID);
			this.mLastPlayThemeID							  = Task<DungeonTask>.Instance.GetMinOrMaxThemeIDInThemeGroup( this.m_eThemeGroup[ (int)ThemeState.LastPlay ], true );
		}
		
		// Elite mode is passed in, so the best-play theme is looked up on the side currently
		// shown.
		this.mBestPlayThemeID			 = Task<DungeonTask>.Instance.GetBestPlayThemeID( bNowEliteTheme );					// 맨마지막 최종테마를 얻어온다
		
		// 0은 마감의 가장 끝 테마이므로 보정해준다
		this.m_eThemeGroup[ (int)ThemeState.BestClear ] = Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( this.mBestPlayThemeID );
				
		// A best-play ID of 0 is replaced by the first theme of the group computed just above.
		if ( 0 == this.mBestPlayThemeID )
			this.mBestPlayThemeID 	= Task<DungeonTask>.Instance.GetMinOrMaxThemeIDInThemeGroup( this.m_eThemeGroup[ (int)ThemeState.BestClear ], true );	// 진행중인 최종 스테이지가 없으면 첫번재 테마 선택
		
		// if LastPlayTheme -> ThemeID Last-Stage Cleard && NextThemeID != Empty && this-Theme CanEnter -> LastPlayTheme = NextThemeID
		int LastPlayTheme_LastStageID = Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( mBestPlayThemeID, false ); // 마지막 스테이지
		// Next 테마가 사용가능하면 Next 테마를 Open한다
		if ( Task<DungeonTask>.Instance.IsClearStage( LastPlayTheme_LastStageID ) && false == Task<DungeonTask>.Instance.IsLastStage( LastPlayTheme_LastStageID, bNowEliteTheme ) )
		{
			// Example: best theme 7 with its last stage cleared becomes theme 8, but only if
			// dungeonset lists rows whose _Theme is 8.
			int NextThemeKey = mBestPlayThemeID + 1;
			List<ITableHeader> lstDungeonsetRows = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dungeonset", "_Theme", NextThemeKey, false );
			
			// A null list means no dungeonset rows exist for the next theme ID, so the best-play
			// theme stays where it was.
			if ( lstDungeonsetRows != null )
			{
				mBestPlayThemeID++;
				this.m_eThemeGroup[ (int)ThemeState.BestClear ] = Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( mBestPlayThemeID );
			}
		}
		
		// The screen always opens on the best-clear theme; the last played theme only feeds
		// m_eThemeGroup.
		mCurThemeID	= mBestPlayThemeID;
		
		SetNestRaidButtons();
	}
	
	string GetBackGroundSpriteName( int nThemeID )
	{
		// Has a side effect as well as returning a name: it also sets the background tint for the
		// current mode.
		int ThemeGroupID = Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( nThemeID );
		
		if ( bNowEliteTheme )
		{
			// Elite groups reuse the normal background, e.g. group 1002 gives "BG_ThemeGroup_02"
			// with the two-digit padding from {0:00}.
			ThemeGroupID               -= ELITE_THEME_GAP;
			
			m_BackGroundSprite.color    = ELETE_COLOR;
		}
		else
			m_BackGroundSprite.color    = Color.white;
		
		string text		= string.Format( "BG_ThemeGroup_{0:00}", ThemeGroupID );
		
		return text;
	}
	
	void SetBtnThemeGroup()
	{
		// Base로부터 각 버튼들을 갖고와서 설정한다.
		GameObject BtnObj			= SundriesFunc.FindChildObject( this.gameObject, string.Format( "Btns" ) );
		
		// Elite mode is detected here from mCurThemeID through IsEliteDungeon, not from
		// bNowEliteTheme, before the gap is removed so the group maps onto buttons 1 to 4.
		int curThemeGroupID			= Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( mCurThemeID );
		
		if ( Task<DungeonTask>.Instance.IsEliteDungeon( mCurThemeID ) )
			curThemeGroupID		   -= ELITE_THEME_GAP;
		
		for ( int i = 1; i <= m_MaxThemeBtnCount; i++ )
		{
			GameObject tempObj		= SundriesFunc.FindChildObject( BtnObj, string.Format( "BTN_ThemeGroup_{0}", i ) );
			UISprite btnSprite		= tempObj.GetComponentInChildren<UISprite>();
			UIButtonMessage callMsg	= tempObj.GetComponent<UIButtonMessage>();
			UISprite rockSprite		= SundriesFunc.GetComponentInChildren<UISprite>( tempObj, "RockSprite" );
			BoxCollider boxCollider	= tempObj.GetComponent<BoxCollider>();
			
			string spriteName		= "D";
			
			// Example with current group 3: buttons 1 and 2 get "N" and stay clickable, button 3
			// gets "T" and becomes m_SelectBtnObj, and button 4 keeps "D" with its lock shown and
			// its collider off so it cannot be clicked.
			if ( i < curThemeGroupID )
			{
				rockSprite.enabled		= false;
				boxCollider.enabled		= true;
				
				spriteName = "N";
			} else if ( i == curThemeGroupID )
			{
				m_SelectBtnObj			= tempObj;
				rockSprite.enabled		= false;
				boxCollider.enabled		= true;
				
				spriteName = "T";
			} else
			{
				boxCollider.enabled		= false;
				rockSprite.enabled		= true;
			}
			
			// Every group button sends to this object; the GameObject overload of OpenThemeGroup
			// handles the click by parsing the button's name.
			callMsg.functionName		= "OpenThemeGroup";	//Button Click 등의 Event에 UIButtonMessage Script에서
			callMsg.target				= this.gameObject;		//gameObject에게 메시지를 보냅니다. 위 항목에서
			btnSprite.spriteName		= ("ThemaButton_" + spriteName);
		}
	}
	
	void OpenThemeGroup( GameObject obj )
	{
		// Takes the group number from the text after the last underscore, e.g. "BTN_ThemeGroup_3"
		// gives 3, or 1003 once the elite gap is added below; int.Parse throws if that suffix is
		// not a number.
		string ThemeGroupName	= obj.transform.name;
		if ( string.IsNullOrEmpty( ThemeGroupName ) )
			return;
		
		string[] tempArray		= ThemeGroupName.Split( '_' );
		int themeGroupID		= int.Parse( tempArray[ tempArray.Length - 1 ] );
		
		int themeID				= 0;
		
		if ( bNowEliteTheme )
			themeGroupID       += ELITE_THEME_GAP;
		
		// A group that cannot be entered leaves both the highlight and the view unchanged.
		if ( Task<DungeonTask>.Instance.CanEnterThemeGroup( themeGroupID ) )
		{
			UISprite btnSprite		= null;
			
			if ( m_SelectBtnObj != null )
			{
				btnSprite			= m_SelectBtnObj.GetComponentInChildren<UISprite>();
				// Returns the previously selected button to the normal sprite before the clicked
				// one is marked.
				btnSprite.spriteName= "ThemaButton_N";
			}
			
			m_SelectBtnObj			= obj;
			btnSprite				= m_SelectBtnObj.GetComponentInChildren<UISprite>();
			btnSprite.spriteName	= "ThemaButton_T";
			
			themeID					= Task<DungeonTask>.Instance.GetMinOrMaxThemeIDInThemeGroup( themeGroupID, true );
			
			// Clicking the group already shown only moves the highlight and does not rebuild the
			// theme view.
			if ( Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( themeID ) == Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( mCurThemeID ) )
				return;
		}
		else
			return;
		
		OpenThemeGroup( themeID );
	}
	
	EnterDungeonThemeUI MakeThemeUI( int nThemeID )
	{
		// Prefab names pad the theme ID to two digits; when no prefab exists for this theme, the
		// ThemeUI_01 prefab is used instead.
		GameObject tempObj	= Singleton<EtResMng>.Instance.Load<GameObject> ( string.Format("UI/0ThemeMapUI/ThemeUI_{0:00}", nThemeID), false );
		if( tempObj == null )
			tempObj	= Singleton<EtResMng>.Instance.Load<GameObject> ( string.Format("UI/0ThemeMapUI/ThemeUI_01", nThemeID), false );
				
		GameObject themeUI = SundriesFunc.Instantiate(tempObj);
		
		themeUI.transform.parent		= mPanelMain.transform;
		
		// Fixed offset inside mPanelMain; the caller, OpenThemeGroup, destroys the previous
		// instance before this one is made.
		themeUI.transform.localPosition = new Vector3( 17f, -80f, 0f );
		themeUI.transform.localScale	= Vector3.one;
		tempObj							= null;
		
		return SundriesFunc.GetComponent<EnterDungeonThemeUI>(themeUI);
	}
	
	void OpenEliteTheme()
	{
		// Does nothing if elite mode is already on or elite has not been unlocked.
		if ( bNowEliteTheme || false == bCanElite )
			return;
		
		// The flag must flip before Init, because Init passes it to GetBestPlayThemeID and
		// IsLastStage and so works out progress on the elite side.
		bNowEliteTheme			= true;
		
		Init();
		OpenThemeGroup( mCurThemeID );
		
		// Runs after OpenThemeGroup so the group buttons reflect the theme that has just been
		// opened.
		SetBtnThemeGroup();
	}
	
	void OpenNormalTheme()
	{
		if ( false == bNowEliteTheme )
			return;
		
		// Mirrors OpenEliteTheme: the flag changes first so that Init recomputes progress on the
		// normal side.
		bNowEliteTheme			= false;
		
		Init();
		OpenThemeGroup( mCurThemeID );	
		SetBtnThemeGroup();
	}
	
	void CheckCanEliteDungeon( THtheme thTheme )
	{
		// The check works from the first theme of the given group. Example: if that theme is 5,
		// elite theme 1005 must exist, 5's last stage must be cleared, and if theme 1004 exists
		// its last stage must be cleared too.
		int ThemeID				= Task<DungeonTask>.Instance.GetMinOrMaxThemeIDInThemeGroup( thTheme._ThemeGroupID, true );
		
		int ThemeLast_StageID	= Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( ThemeID, false );
		
		bCanElite				= Task<DungeonTask>.Instance.IsClearStage( ThemeLast_StageID );
		
		// 넘겨받은 테마의 최종 스테이지를 클리어 했는가?
		if ( false == bCanElite )
			return;
		
		// 엘리트가 존재하는가
		bCanElite				= Task<DungeonTask>.Instance.HasDungeon( ThemeID + ELITE_THEME_GAP );
		
		// 존재하지 않을경우
		if ( false == bCanElite )
			return;
		
		// 해당 일반 던젼 앞, 존재하는지
		if ( false == Task<DungeonTask>.Instance.HasDungeon( ThemeID + ELITE_THEME_GAP - 1 ) )
		{
			bCanElite = true;
			return;
		}
		
		int Last_StageID		= Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( ThemeID + ELITE_THEME_GAP - 1, false );
		
		bCanElite				= Task<DungeonTask>.Instance.IsClearStage( Last_StageID );
	}
	
	public void OpenThemeGroup( int nThemeID )
	{
		// This is the central step: it sets the current theme, saves it, updates the mode toggles
		// and background, replaces the map prefab, fills labels and pages, updates the arrows and
		// refreshes the star reward.
		mCurThemeID				= nThemeID;
		
		Debug.Log( "current theme no : " + nThemeID );
		EtTable tempTable		= Singleton <DnTableMng>.Instance.GetTable( "theme" );
		THtheme thTheme			= tempTable.GetItem<THtheme>( mCurThemeID );
		
		if ( null == thTheme )
		{
			Debug.LogError( string.Format("ERROR!!!! There is No Theme ID : {0} in the DengeonSetTable.", mCurThemeID ) );
			// Falls back to the first elite ID and reads that row instead.
			nThemeID			= EnterDungeonWorldUINew.ELITE_THEME_START_IDX;
			mCurThemeID			= nThemeID;
			// If the fallback row is missing as well, the method stops here with mCurThemeID
			// already changed and nothing else updated.
			thTheme				= tempTable.GetItem<THtheme>( mCurThemeID );
			if ( null == thTheme )
				return;
		}
		
		if ( bNowEliteTheme )
		{
			bCanElite			= true;
			// The normal-side ID is saved even in elite mode, e.g. elite theme 1005 is stored as
			// 5.
			Task<DungeonTask>.Instance.SaveThemeID(nThemeID - ELITE_THEME_GAP);
		}
		else
		{
			Task<DungeonTask>.Instance.SaveThemeID(nThemeID);
			CheckCanEliteDungeon( thTheme );			// 엘리트 던젼을 열수 있는지 확인한다
		}
		
		
		// 버튼 태치 되었음을 보여줌
		btnNormal.OnSelectButton(!bNowEliteTheme);
		btnElite.OnSelectButton(bNowEliteTheme);
		
		btnElite.ShowLock( false == bCanElite );
		
		// Must run after the bNowEliteTheme branch, because GetBackGroundSpriteName reads that
		// flag for the tint.
		m_BackGroundSprite.spriteName					= GetBackGroundSpriteName( nThemeID );
		
		// Load Theme
		if ( null != mThemeUI && null != mThemeUI.gameObject )
		{
			// The previous map is destroyed first so that only one theme map sits under mPanelMain
			// at a time.
			GameObject.Destroy( mThemeUI.gameObject );
		}
		mThemeUI												= MakeThemeUI( nThemeID );
		mThemeUI.Init( nThemeID );
		
		// Every theme in the same group; its count sets the number of page dots.
		List<ITableHeader> lstThemeRows							= tempTable.Value2ItemList<int>( "_ThemeGroupID", thTheme._ThemeGroupID );
		// Label layout needs a frame to pass, so it runs as a coroutine and finishes after this
		// method returns.
		StartCoroutine( co_ThemaNameAndPageSetting( lstThemeRows, nThemeID ) );
		
		SetMoveThemeBtn();
		
		this.themeGroupStarReward.Init(thTheme);
	}
	
	IEnumerator co_ThemaNameAndPageSetting( List<ITableHeader> kThemeList, int nThemeID )
	{
		// The page-dot pool only grows, and SetPagePos hides any surplus dots.
		if ( pageSpObjList.Count < kThemeList.Count )
			AddPageList( kThemeList.Count );
		
		SetPagePos( kThemeList.Count );
		
		THdungeonset kDungeonSet = Singleton<DnTableMng>.Instance.Value2Item<int>( "dungeonset", "_Theme", nThemeID ) as THdungeonset;
		
		for ( int i = 0; i < kThemeList.Count; i++ )
		{
			// Finds the theme's position in its group by matching the dungeonset row's _Theme to
			// each row's TableID; that position, counted from 1, becomes the highlighted page.
			if ( kDungeonSet._Theme == kThemeList[i].TableID )
			{
				THtheme theme				= kThemeList[i] as THtheme;
				m_ThemeGroupLabel.text		= Singleton<UIStringMng>.Instance.GetString( theme._GroupName );
				m_ThemeLabel.text			= Singleton<UIStringMng>.Instance.GetString( theme._Name );
				
				// Waits one frame so that relativeSize reflects the newly set group-label text
				// before it is measured.
				yield return new WaitForEndOfFrame();
				
				Vector3 migPos              = m_ThemeGroupLabel.transform.localPosition;
				m_ThemeLabel.transform.localPosition = migPos;
				
				Vector3 pos					= migPos;
								
				// Places the theme label 10 units past the group label's scaled width, e.g. x 0,
				// width 120 and scale 1 give x 130.
				pos.x						= pos.x + m_ThemeGroupLabel.relativeSize.x * m_ThemeGroupLabel.transform.localScale.x + 10f;
				
				m_ThemeLabel.transform.localPosition = pos;
				
				SetPage( kThemeList.Count, (i+1) );
				
				break;
			}
		}
		
	}
	
	void MoveTheme( GameObject obj )						// 해당 테마로 움직인다 (테마의 키값(TableID)를 파라미터로 넘겨준다)
	{
		// Arrows step the theme ID by one; SetMoveThemeBtn hides each arrow at the group's edge,
		// so stepping stays inside the current group.
		if ( obj.transform.name == "BTN_MovePrevTheme" )
		{
			OpenThemeGroup( mCurThemeID - 1 );
		} else if ( obj.transform.name == "BTN_MoveNextTheme" )
		{
			OpenThemeGroup( mCurThemeID + 1 );
		}
	}
	
	void SetMoveThemeBtn()									// 특정그룹의 마지막이나 처음에 있는 테마인지에 따라 화살표를 키거나 끈다
	{
		bool IsChecked			= false;
		
		// 이전테마가 없으면 왼쪽 화살표 제거
		if ( mCurThemeID == Task<DungeonTask>.Instance.GetMinOrMaxThemeIDInThemeGroup( 
												Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( mCurThemeID), true ) )
		{
			IsChecked			= false;
		} else
		{
			IsChecked			= true;
		}
		
		DnGUITools.SetActive( m_BtnMovePrevTheme, IsChecked );
		
		// 다음테마가 없으면 오른쪽 화살표 제거
		if ( mCurThemeID == Task<DungeonTask>.Instance.GetMinOrMaxThemeIDInThemeGroup( 
												Task<DungeonTask>.Instance.GetThemeGroupIDToThemeID( mCurThemeID ), false ) )
		{
			IsChecked			= false;
		} else
		{
			IsChecked			= true;
		}
		
		DnGUITools.SetActive( m_BtnMoveNextTheme, IsChecked );
	}
	
	void AddPageList( int count )							// page Sprite Object Count와 비교 후 객체를 추가로 생성 해준다 (부족한 Count만큼)
	{
		// Only adds objects and never removes them, so the pool size is the largest group seen so
		// far.
		if ( pageSpObjList.Count >= count )
			return;
		
		int addCount	= count - pageSpObjList.Count;
		
		for ( int i = 0; i < addCount; i++ )
		{
			// Clones the PageSprite template, which ShowUI keeps inactive.
			GameObject addObj		= SundriesFunc.Instantiate( m_PageSpriteObj );
			
			addObj.transform.parent = m_PageParent.transform;
			addObj.transform.localScale = new Vector3(16f, 17f, 0);
			pageSpObjList.Add( addObj );
		}
	}
	
	void SetPagePos( int count )							// Total Count에 맞게 page Object를 가운데로 정렬 해준다
	{
		// 홀수 인지 판별 : ex) count = 3 -> 0, 1, 2 -> (-1, 0, 1) ⇒ -1*30, 0*30, 1*30 
		// 숫자 1개에 대한 크기는 30이다
		// ex) count = 4 -> 0, 1, 2, 3 -> (-2, -1, 0, 1) -> -2*30 + 15, -1*30 + 15, 0*30 + 15, 1*30 + 15
		
		bool isCountOdd			= ((count % 2) == 1) ? true : false;				// true : Count가 홀수, false : Count가 짝수
		
		float nStepSize			= 30.0f;
		int nCenter				= count / 2;										// Center :  소숫점에서 몫만 계산 ex : count 3 -> 1, count 4 -> 2
		float pos				= 0.0f;
		
		// Dots past count are deactivated so that a smaller group reuses the pool without stray
		// dots.
		for ( int i = 0; i < pageSpObjList.Count; i++ )
		{
			SundriesFunc.SetActivate( pageSpObjList[i], (i < count) ? true : false );
		}
		
		for ( int i = 0; i < count; i++ )
		{
			pos = (i - nCenter) * nStepSize;
			if ( false == isCountOdd )
			{
				// Even counts shift by half a step, e.g. count 2 gives -15 and 15.
				pos += 15.0f;
			}
			
			pageSpObjList[i].transform.localPosition = new Vector3( pos, 0, 0 );
		}
	}
	
	void SetPage( int count, int curPage )					// page Sprite들을 현재 Theme의 page 위치에 맞과 다르게 Sprite 색 변경
	{
		UISprite tempSprite		= null;
		
		for ( int i = 0; i < count; i++ )
		{
			tempSprite			= pageSpObjList[i].GetComponent<UISprite>();
			// curPage counts from 1; only that dot gets "EnterD_Page_02", and every other active
			// dot gets "EnterD_Page_01".
			if ( (i + 1) == curPage )
			{
				tempSprite.spriteName = "EnterD_Page_02";
			}
			else
			{
				tempSprite.spriteName = "EnterD_Page_01";
			}
		}
	}
	
	
	public void ShowUI( bool bEnable )
	{
		DnGUITools.SetActive( this.gameObject, bEnable );
		// Also keeps the page-dot template hidden whenever the screen is shown or hidden.
		SundriesFunc.SetActivate(m_PageSpriteObj,	false,  true, true);
	}
	
	public void OnClose()
	{
		ShowUI( false );
		DnActor.s_LocalActor.trans.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
	}
	
	void OnHelp()
	{
		Task<OperatorTask>.Instance.OnUIHelp( "DungeonSelect" );
	}
	
	void OnNest()
	{
		// Hides this screen before the nest list opens; the null check covers an Instance that
		// fails to load.
		ShowUI( false );
		
		if ( EnterNestSelectUI.Instance )
			EnterNestSelectUI.Instance.Open();
	}
	
	void OnRaid()
	{
		ShowUI( false );
		
		if ( EnterRaidSelectUI.Instance )
			EnterRaidSelectUI.Instance.Open();
	}
	
	public void SetNestRaidButtons()
	{
		// Raid and nest follow the same steps: take the first dungeonset row of that dungeon type,
		// pass its TableID to CanEnterStage, and build a hint message only when the result is
		// false; each type needs at least one row because index 0 is read directly.
		List<ITableHeader> RaidTypeList = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dungeonset", "_DungeonType", (int)Dungeon_Type.RAID );
		
		THdungeonset DungeonsetInfo = RaidTypeList[0] as THdungeonset;
		
		bool CantEnter = Task<DungeonTask>.Instance.CanEnterStage(DungeonsetInfo.TableID);
		
		string messageStr = string.Empty;
		
		if ( CantEnter == false )
		{
			// The hint names the dungeon listed in _EnterClearID of this row.
			THdungeonset EnterClearInfo = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(DungeonsetInfo._EnterClearID);
			messageStr = Singleton<UIStringMng>.Instance.GetString(EnterClearInfo._Name);
			
			// If string 10173 exists, it is used as a template holding the first word of that
			// name, e.g. "Forest Temple" gives "Forest".
			if ( false == string.IsNullOrEmpty( Singleton<UIStringMng>.Instance.GetString( 10173 ) ) )
				messageStr = Singleton<UIStringMng>.Instance.GetStringFormat( 10173, messageStr.Split(' ')[0] );
		}

		// DungeonButtonSetting receives the CanEnterStage result, the two sprite names and the
		// message, which is empty whenever that result is true.
		UIUtil.DungeonButtonSetting( raidBtnObj, CantEnter, "Lobby_RaidBT_N", "Lobby_RaidBT_D", messageStr );
		
		List<ITableHeader> NestTypeList = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dungeonset", "_DungeonType", (int)Dungeon_Type.NEST );
		
		THdungeonset NestInfo = NestTypeList[0] as THdungeonset;
		
		bool CanNotEnter = Task<DungeonTask>.Instance.CanEnterStage(NestInfo.TableID);
		
		string NestmessageStr = string.Empty;
		
		if ( CanNotEnter == false )
		{
			THdungeonset NestClearInfo = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(NestInfo._EnterClearID);
			NestmessageStr = Singleton<UIStringMng>.Instance.GetString(NestClearInfo._Name);
			
			if ( false == string.IsNullOrEmpty( Singleton<UIStringMng>.Instance.GetString( 10173 ) ) )
				NestmessageStr = Singleton<UIStringMng>.Instance.GetStringFormat( 10173, NestmessageStr.Split(' ')[0] );
		}
		
		UIUtil.DungeonButtonSetting( nestBtnObj, CanNotEnter, "Lobby_NestBT_N", "Lobby_NestBT_D", NestmessageStr );
	}
	
	
	/// <summary>
	/// 엘리트 던전으로 바뀐 테마의 마지막 스테이지 보상을 테마 출력 변화시 변경해줌;
	/// </summary>
	public void RefrashThemeGroupStarReward()
	{
		// Re-reads the current theme's row and redraws only the star reward, without rebuilding
		// the rest of the view as OpenThemeGroup does.
		EtTable tempTable		= Singleton <DnTableMng>.Instance.GetTable( "theme" );
		THtheme thTheme			= tempTable.GetItem<THtheme>( this.mCurThemeID );
		
		themeGroupStarReward.RefrashDisp( thTheme );
	}
}
