/*
 * Shows purchasable store items in a paged grid, plus a VIP progress panel for the dragon-stone
 * view. Init resets through Term, then Refresh loads the matching table rows or the random-market
 * list and splits table rows into 8-item pages in m_dicItemInfo. RefreshView fills the grid for
 * one page, and OnBefore and OnNext move between pages. Page state, the active view type and the
 * drag panel's position and clipping persist between calls until Term clears them.
 */
using UnityEngine;
using System.Collections.Generic;

// 캐쉬샵 포인트 구매 화면
public class CashStoreUI : MonoBehaviour 
{
	
	private static CashStoreUI m_Instance = null;
	public static string _MY_NAME = "CashStoreUI";	
	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}
	public static CashStoreUI Instance
	{
		get 
		{ 	
			// Lazily asks UIMng to load the UI by _MY_NAME when no instance exists, then returns
			// whatever m_Instance holds afterward; Awake is what assigns it.
			if(m_Instance == null && Singleton<UIMng>.Instance != null)
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			return m_Instance;
		}
	}	
	/// <summary>
	/// Pages of table rows keyed by 0-based page index, each holding at most 8 rows; rebuilt by
	/// Refresh and emptied by Term.
	/// </summary>
	private Dictionary<int, List<ITableHeader>> m_dicItemInfo = new Dictionary<int, List<ITableHeader>>();

	/// <summary>
	/// The default clip range and position are applied on every Refresh; VipInfoActive then
	/// replaces them with the cash variants, which move the panel down from y 136.5 to 21 and
	/// shorten the clip height from 380 to 260.
	/// </summary>
	Vector4 PanelClipRangeDefaultUI = new Vector4(268f, -194f, 550f, 380f);
	Vector4 PanelClipRangeCashUI = new Vector4(268f, -140f, 550f, 260f);

	Vector3 PanelPosDefaultUI = new Vector3(-111.5222f, 136.5f, 0f);
	Vector3 PanelPosCashUI = new Vector3(-111.5222f, 21f, 0f);

	private UIDraggablePanel mDragPanel = null;

	private CashStoreItemView mCashStoreItemView = null;
	private CashStoreBuyConfirmMessageBox confirmMsgBox = null;
	private CashStoreBuyCompleteMessageBox completeMsgBox = null;

	public eSTORE_TYPE mStoreType = eSTORE_TYPE.NONE;

	public enum StoreItemUIType
	{
		None			= 0,
		DragonStone		= 1,
		Gold			= 2,
		Key				= 3,
		Ticket			= 4,
		Market			= 5,
		RandomMarket	= 6,
	};

	private StoreItemUIType mStoreItemUIType = StoreItemUIType.None;

	/// <summary>
	/// Used only by the Market view, where it selects table rows by their _CategoryID column.
	/// </summary>
	private int m_nStoreCategoryID = 0;

	private int m_nCurPage = 0;

	private UIImageButton m_btNext = null;
	private UIImageButton m_btBefore = null;

	/// <summary>
	/// OnResWealthExchange looks up the cashbuy row by this ID, so it must hold the purchased row's
	/// ID before that response arrives.
	/// </summary>
	public int requestPurchaseTableID = 0;

	public ShopMarketStoreItem m_kSelectMarketStoreItem;	

	private GameObject m_VipInfo = null;
	
	private GameObject m_VipNextUI = null;
	private UILabel m_VipPointLabel = null;

	private UILabel m_VipNextGradeLabel = null;	
	private UILabel m_VipCurGradeLabel = null;

	private UISprite m_VipCurIcon = null;
	private UISprite m_VipNextIcon = null;

	private UISlider m_VipPointSlider = null;
	
	void Awake() 
	{
		m_Instance = this;
		mDragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject, "Panel");
		mCashStoreItemView = SundriesFunc.GetComponentInChildren<CashStoreItemView>(mDragPanel.gameObject, "UIGrid");		
		m_btNext = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Next");
		m_btBefore = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Before");			
		m_VipInfo = SundriesFunc.FindChildObject(gameObject, "VipInfo");		
		m_VipNextUI = SundriesFunc.FindChildObject(gameObject, "vipNextUI");
		m_VipPointLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "VipPointLabel");
		m_VipNextGradeLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "VipNextLabel");
		m_VipCurGradeLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "VipCurLabel");
		m_VipCurIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "VipCurIcon");
		m_VipNextIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "VipNextIcon");	
		m_VipPointSlider = SundriesFunc.GetComponentInChildren<UISlider>(gameObject, "VipNextPointBar");		
	}

	/// <summary>
	/// The type argument is not read; every call opens ShopUI on the special category with the
	/// dragon-stone purchase tab and returns.
	/// </summary>
	public void OpenUI( StoreItemUIType type )
	{
		{
			ShopUI.Instance.Open(type, eMAIN_CATEGORY_TYPE.SPECIAL, ePURCHASE_CATEGORY_TYPE.DRAGONSTONE );			
			return;
		}
	}

	void OnClose()
	{
		Term();
	}

	void OnBefore()
	{
		// Stops at page 0; RefreshView then re-evaluates which arrow buttons stay visible.
		if( m_nCurPage > 0)
		{
			m_nCurPage--;
			RefreshView(m_dicItemInfo[ m_nCurPage ], mStoreItemUIType);			
		}
	}

	void OnNext()
	{
		// Advances only while a later page exists; with 2 pages, page index 1 is the last
		// reachable one.
		if(m_dicItemInfo.Count > m_nCurPage + 1)
		{
			m_nCurPage++;
			RefreshView(m_dicItemInfo[ m_nCurPage ], mStoreItemUIType);
		}
	}
	
	public void Init( StoreItemUIType type, int categoryID = 0 )
	{
		// Term runs first so the page index and page dictionary start clean before the new view is
		// built.
		Term();
		gameObject.SetActiveRecursively(true);
		m_nStoreCategoryID = categoryID;
		Refresh( type );
	}

	public void OnVIPInfo()
	{
		VIPInfoUI ui = MonoSingleton<UIManager>.instance.OpenUI(UIList.VIPInfoUI) as VIPInfoUI;

		if( ui ) 
		{
			ui.SetInit();
		}
		
		// The VIP screen is opened before ShopUI is closed.
		ShopUI.Instance.Close();
	}

	public void Term() 
	{
		// Returns early when no view type is set, so calling Term twice, or before any Init,
		// leaves the object's active state untouched.
		if( mStoreItemUIType == StoreItemUIType.None )			// 초기 상태.
			return;		
		
		mStoreItemUIType = StoreItemUIType.None;
		gameObject.SetActiveRecursively(false);
		m_dicItemInfo.Clear();
		m_nCurPage = 0;
	}

	// 갱신
	public void Refresh()
	{
		// Rebuilds the current view type without resetting m_nCurPage, so the page being shown is
		// kept.
		Refresh( mStoreItemUIType );
	}

	// 뷰 타입 셋팅
	public void SetStoreType(eSTORE_TYPE type)
	{
		mStoreType = type;	
	}

	// 일정시간 지난 아이템들 흔들기
	public void ActiveShake()
	{
		// Only the random store view is redrawn with shaking enabled; other store types ignore the
		// call.
		if( mStoreType == eSTORE_TYPE.RANDOM )
		{
			RefreshView(Task<ItemStoreTask>.Instance.RandomItem.m_lstRandomItemStore, mStoreItemUIType, true);
		}
	}

	void VipInfoActive()
	{
		// Current and next grades are looked up side by side; a null current entry is treated as
		// grade 0.
		THvip tCurVip	= DnVipSystem.GetVipResource(Task<PlayerTask>.Instance.VIPGrade);
		THvip tNextVip	= DnVipSystem.GetVipResource(Task<PlayerTask>.Instance.VIPGrade + 1);

		mDragPanel.transform.localPosition = PanelPosCashUI;
		mDragPanel.panel.clipRange = PanelClipRangeCashUI;
		
		//현재 VIP 등급
		if(tCurVip == null)
		{
			if(m_VipCurGradeLabel)
			{
				m_VipCurGradeLabel.text = "0";
			}
			
			// With no current-grade entry, the icon borrows the next grade's sprite.
			if(m_VipCurIcon && tNextVip != null)
			{
				m_VipCurIcon.spriteName = tNextVip._IconName;

				m_VipCurIcon.MakePixelPerfect();
				// MakePixelPerfect sets the sprite's native size, then the scale is cut to 45% of
				// it on x and y while z stays 1.
				m_VipCurIcon.transform.localScale = new Vector3(m_VipCurIcon.transform.localScale.x *0.45f , m_VipCurIcon.transform.localScale.y * 0.45f, 1.0f);
			}
		}
		else
		{
			//현재 VIP 등급
			if(m_VipCurGradeLabel)
			{
				m_VipCurGradeLabel.text = tCurVip.TableID.ToString();
			}
			
			if(m_VipCurIcon)
			{
				m_VipCurIcon.spriteName = tCurVip._IconName;

				m_VipCurIcon.MakePixelPerfect();
				m_VipCurIcon.transform.localScale = new Vector3(m_VipCurIcon.transform.localScale.x *0.45f , m_VipCurIcon.transform.localScale.y * 0.45f, 1.0f);
			}
		}
		
		//다음 VIP 등급
		if(tNextVip == null)
		{
			if(m_VipNextUI)
			{
				m_VipNextUI.gameObject.SetActive(false);
			}
			// At the top grade, no next entry exists, so the next-grade panel is hidden and the
			// point label and slider are left unchanged.
			return;
		}
		else
		{
			if(m_VipNextUI)
			{
				m_VipNextUI.gameObject.SetActive(true);
			}		
		}
		
		if(m_VipNextGradeLabel)
		{
			m_VipNextGradeLabel.text = tNextVip.TableID.ToString();
		}
		
		if(m_VipNextIcon)
		{
			m_VipNextIcon.spriteName = tNextVip._IconName;
			m_VipNextIcon.MakePixelPerfect();		// VIP 이미지 사이즈 감소.
			m_VipNextIcon.transform.localScale = new Vector3(m_VipNextIcon.transform.localScale.x *0.45f , m_VipNextIcon.transform.localScale.y * 0.45f, 1.0f);
		}
		
		//VIP 포인트 
		if( m_VipPointLabel )
		{
			// With 150 points toward a 300-point next grade, this yields "\n150/300", which is
			// inserted into UI string 10856.
			string vipPointText = string.Format("\n{0}/{1}", Task<PlayerTask>.Instance.VIPPoint, tNextVip._VipPoint);
			m_VipPointLabel.text = string.Format(Singleton<UIStringMng>.Instance.GetString(10856), vipPointText);
		}
		
		if(m_VipPointSlider)
		{
			// Progress fraction toward the next grade; 150 of 300 points gives a slider value of
			// 0.5.
			m_VipPointSlider.sliderValue = (float)Task<PlayerTask>.Instance.VIPPoint / (float)tNextVip._VipPoint;
		}		
	}

	// 타입에 따른 갱신
	void Refresh( StoreItemUIType type, bool completePurchase = false )
	{
		// The type is stored first so paging and Refresh() later reuse it.
		mStoreItemUIType = type;

		EtTable table = null;

		// BefNext
		if( m_btBefore != null )
			m_btBefore.gameObject.SetActive(false);

		if(m_btNext != null) 
			m_btNext.gameObject.SetActive(false);

		// VIP
		if(m_VipInfo != null) 
		{
			m_VipInfo.gameObject.SetActive(false);
		}

		// DragPanel
		mDragPanel.transform.localPosition = PanelPosDefaultUI;
		// Panel layout is reset here; the DragonStone case later overrides it through
		// VipInfoActive, so that call must come after these lines.
		mDragPanel.panel.clipRange = PanelClipRangeDefaultUI;

		// GridItemUI
		switch(type)
		{		
		case StoreItemUIType.Ticket:
 			{
				// Each case loads its own item prefab and sets up the grid with its own layout
				// values before the rows are fetched.
				GameObject obj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/CashStoreItemTicket");				  
				mCashStoreItemView.Init(4, 70f, -194f, 132, 187, obj);
				table = Singleton<DnTableMng>.Instance.GetTable("cashbuy");	
			}
			break;

		case StoreItemUIType.DragonStone:
			{
				if(m_VipInfo != null) 
				{
					m_VipInfo.gameObject.SetActive(true);
				}
				GameObject obj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/CashStoreItem");		
				mCashStoreItemView.Init(3, 95f, -101f, 174, 187, obj);
				table = Singleton<DnTableMng>.Instance.GetTable("cashbuy");	
				VipInfoActive();
			}
			break;
		case StoreItemUIType.Key:
			{	
				GameObject obj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/CashStoreItem");
				mCashStoreItemView.Init(3, 95f, -101f, 174, 187, obj);
				table = Singleton<DnTableMng>.Instance.GetTable("cashbuy");	
			}
			break;

		case StoreItemUIType.Market:
		case StoreItemUIType.RandomMarket:
			{
				GameObject obj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/ShopMarketStoreItem"); 	

				mCashStoreItemView.Init(4, 75f, -105f, 130f, 187f, obj);

				// 아이템 상점
				table = Singleton<DnTableMng>.Instance.GetTable("ItemStore");
			}
			break;
		}		

		// 데이터 적용 Table
		List<ITableHeader> result = null;

		switch( type )
		{
		case StoreItemUIType.DragonStone:				
			// Rows are matched on _TradeType against the enum's integer value, here 1; Key matches
			// 3 and Ticket matches 4.
			result = table.Value2ItemList<int>("_TradeType", (int)(StoreItemUIType.DragonStone));
			break;

		case StoreItemUIType.Key:
			result = table.Value2ItemList<int>("_TradeType", (int)(StoreItemUIType.Key));
			break;

		case StoreItemUIType.Ticket:
			result = table.Value2ItemList<int>("_TradeType", (int)(StoreItemUIType.Ticket));
			break;
			
		case StoreItemUIType.Market:
			result = table.Value2ItemList<int>("_CategoryID", (int)(m_nStoreCategoryID));
			break;
						
		case StoreItemUIType.RandomMarket:
			// The random market bypasses the table and paging entirely and draws the runtime list
			// directly through the THitemstore overload.
			RefreshView(Task<ItemStoreTask>.Instance.RandomItem.m_lstRandomItemStore, mStoreItemUIType);
			return;
		}		
		
		// 저장된 데이터 Reset 
		m_dicItemInfo.Clear();
		
		// Pages hold 8 rows; with 10 rows, index 8 closes page 0 with 8 rows, and index 9, being
		// last, closes page 1 with 2 rows.
		int nPageIndex = 1;
		List<ITableHeader> listTemp = new List<ITableHeader>();
		
		for( int i = 0; i < result.Count; ++i)
		{
			if(i >= 8 * nPageIndex)
			{
				m_dicItemInfo.Add(nPageIndex - 1, listTemp);
				listTemp = null;
				listTemp = new List<ITableHeader>();
				++nPageIndex;
			}			
			
			// The last row is added and its partial page is stored here, because the loop ends
			// without another boundary check.
			if( i == result.Count - 1)	//last
			{
				listTemp.Add(result[i]);				
				m_dicItemInfo.Add(nPageIndex - 1, listTemp);
				listTemp = null;
				break;
			}
			
			listTemp.Add(result[i]);			
		}		
		
		// Both arrows are shown when more than one page exists; RefreshView then hides whichever
		// one points past the ends.
		if (m_dicItemInfo.Count > 1) 
		{
			if (m_btBefore != null)
				m_btBefore.gameObject.SetActive(true);

			if (m_btNext != null)
				m_btNext.gameObject.SetActive(true);
		}		

		// An empty result produces no pages, so RefreshView is not called.
		if (m_dicItemInfo.Count > 0)
			RefreshView(m_dicItemInfo[m_nCurPage], mStoreItemUIType);
	}

	// UI 갱신
	void RefreshView( List<ITableHeader> listResult, StoreItemUIType type )
	{
		// Arrow visibility is decided only when there are several pages; with 3 pages, page 0
		// hides Before, and page 2 hides Next.
		if( m_dicItemInfo.Count > 1 )
		{
			if(m_nCurPage <= 0)
			{
				m_btBefore.gameObject.SetActive(false);
			}
			else
			{
				m_btBefore.gameObject.SetActive(true);
			}
			
			if( m_dicItemInfo.Count <= m_nCurPage + 1)
			{
				m_btNext.gameObject.SetActive(false);
			}
			else
			{
				m_btNext.gameObject.SetActive(true);
			}
		}		
		
		mCashStoreItemView.RemoveAllItems();
		
		if( listResult == null || listResult.Count < 1)
			return;
		
		// Market rows are cast to itemstore entries and all others to cashbuy entries, matching
		// the table Refresh loaded for each type.
		if( type == StoreItemUIType.Market || type == StoreItemUIType.RandomMarket)
		{
			foreach( ITableHeader item in listResult)
			{
				THitemstore result = item as THitemstore;
				mCashStoreItemView.AddItem(result);
			}
		}
		else
		{
			foreach( ITableHeader item in listResult)
			{
				THcashbuy result = item as THcashbuy;
				mCashStoreItemView.AddItem(result);
			}
		}
	}

	/// <summary>
	/// Takes runtime itemstore entries with no paging; the shake flag is set on the grid before
	/// items are added, and Refresh passes false while ActiveShake passes true.
	/// </summary>
	void RefreshView( List<THitemstore> listResult, StoreItemUIType type, bool nShake = false)
	{
		mCashStoreItemView.RemoveAllItems();
		mCashStoreItemView.SetShake(nShake);
		
		if( listResult == null)
			return;
		
		foreach( THitemstore item in listResult)
		{
			THitemstore result = (THitemstore)(item);
			mCashStoreItemView.AddItem(result);
		}
	}
	
	void OnResWealthExchange( DnResSystemWealthExchange kResponse )
	{
		// Opens the purchase-complete box with the cashbuy row named by requestPurchaseTableID;
		// the response argument is not read.
		CashStoreBuyCompleteMessageBox.Instance.OpenUI( Singleton<DnTableMng>.Instance.GetItem<THcashbuy>(requestPurchaseTableID) );
	}
}
