/*
 * Builds a scrollable ranking list from pages of ranking results cached by page number, adding one
 * slot per entry. RankingListSetting stores the page the ranking task reports as received, widens
 * the min/max page range and calls Load. Load appends items for the current page, tracks the
 * player's own entries and, on the first load, selects an item. OnDragFinished requests the page
 * after maxPageIndex or before minPageIndex when the panel is dragged to an edge, and Init clears
 * items, cached pages and the range.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 캐시롤링사용
/// </summary>
public class LoadRankSlot : DynamicLoadSlot
{
	private int curPageIndex = 0;
	private int minPageIndex = 0;	// 가장 아래 페이지
	private int maxPageIndex = 0;   // 가장 위의 페이지
	private bool isShowMyRank = false;

	/// <summary>
	/// Items whose isMine is set; FocusMyRank always uses the first one.
	/// </summary>
	private List<RankDragItem> myList = new List<RankDragItem>();
	private List<RankDragItem> dragList = new List<RankDragItem>();
	private Dictionary<int, DnResSearchRankingList> rankingDic = new Dictionary<int, DnResSearchRankingList>();

	void Awake()
	{
		dragPanal = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(this.gameObject, "RankDragPanel");
		grid = SundriesFunc.GetComponentInChildren<UIGrid>(this.gameObject, "UIGrid");
		slotPref = EtResMng.Instance.Load<GameObject>("UI/RankDragItem");

		// Assumes the grid is a UIGridCustom, so children sort by their names parsed as integers.
		UIGridCustom gridCustom = grid as UIGridCustom;
		gridCustom.customSortMethod = UIUtil.SortByNameToParseInt;
		gridCustom.inverseCustomSortMethod = UIUtil.InverseSortByNameToParseInt;

		base.BaseSetting();
	}

	public override void Init()
	{
		base.Init();
		
		DragItemClear();
		this.minPageIndex = this.maxPageIndex = curPageIndex = 0;
		isShowMyRank = false;
	}

	public void SetShowMyRank( bool isShowMyRank )
	{
		this.isShowMyRank = isShowMyRank;
	}

	public void RankingListSetting( DnResSearchRankingList getRankingList )
	{
		// The page number comes from the task's ReceivedPage, not from the response itself.
		curPageIndex = Task<RankingTask>.Instance.ReceivedPage;
		// An empty cache means this is the first page, so both range ends start from it instead of
		// from 0.
		if( rankingDic.Count == 0 )
			minPageIndex = maxPageIndex = curPageIndex;
		minPageIndex = Mathf.Min( minPageIndex, curPageIndex );
		maxPageIndex = Mathf.Max( maxPageIndex, curPageIndex );
		rankingDic[curPageIndex] = getRankingList;
		Load();
	}

	public void Load()
	{
		if( rankingDic.ContainsKey( curPageIndex ) == false )
			return;

		DnResSearchRankingList rankingList = rankingDic[curPageIndex];

		for( int i = 0, iCount = rankingList.m_kInfos.Length; i < iCount; ++i )
		{
			GameObject rankDragItemObject = AddSlot();
			RankDragItem rankDragItem = rankDragItemObject.GetComponent<RankDragItem>();

			// Rank is global across pages: with page size N, entry i=0 on page 3 gets rank 2N+1.
			rankDragItem.Init( this, rankingList.m_kInfos[i], ( curPageIndex - 1 ) * RankingTask.RANKING_PAGE_SIZE + i + 1 );
			dragList.Add( rankDragItem );

			if( rankDragItem.isMine == true )
				myList.Add( rankDragItem );
		}

		grid.Reposition();

		// Only the first load after isFirstLoaded is cleared sets up the selection; later pages
		// just append.
		if( isFirstLoaded == false )
			FirstSetting();
	}

	private void FirstSetting()
	{
		isFirstLoaded = true;
		
		dragPanal.ResetPosition();
		// Dragging is enabled only when at least five items exist.
		dragPanal.enabled = dragList.Count >= 5 ? true : false;;

		if( isShowMyRank == true && myList.Count > 0 )
			FocusMyRank();
		else if( dragList.Count > 0 )
			dragList[0].SetSelect( true );
		else
			RankUI.Instance.SetEquipInfo( false, false );

		// The request to show my rank is consumed by this first setup.
		isShowMyRank = false;
	}

	public bool IsHaveMyRank()
	{
		return myList.Count != 0;
	}

	public void FocusMyRank()
	{
		if( IsHaveMyRank() == false )
			return;

		myList[0].SetSelect( true );
		grid.FocusChildContents( myList[0].transform );
	}

	public override void OnDragFinished()
	{
		UIUtil.DragFinish dragFinish = UIUtil.IsLastDrag( dragPanal.panel, dragPanal.bounds );

		if( dragFinish == UIUtil.DragFinish.Bottom )
		{
			if( IsMaxPage() )
				return;

			RankUI.Instance.ReqRankingInfo( maxPageIndex + 1 );
		}
		else if( dragFinish == UIUtil.DragFinish.Up )
		{
			if( IsFirstPage() )
				return;

			// Pages start at 1, so nothing is requested above page 1.
			if( minPageIndex - 1 <= 0 )
				return;

			RankUI.Instance.ReqRankingInfo( minPageIndex - 1 );
		}
	}

	public void DragItemClear()
	{
		if( dragList.Count <= 0 )
			return;
		
		for( int i = 0; i < dragList.Count; ++i )
		{
			// Destroyed immediately so the grid no longer counts these children before new slots
			// are added.
			GameObject.DestroyImmediate( dragList[i].gameObject );
			dragList[i] = null;
		}
		
		dragList.Clear();
		myList.Clear();
		rankingDic.Clear();
	}

	public bool IsHaveRankList()
	{
		if( dragList.Count == 0 )
			return false;

		return true;
	}

	private bool IsMaxPage()
	{
		return false;
	}

	private bool IsFirstPage()
	{
		return false;
	}
}
