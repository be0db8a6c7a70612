/*
 * Runs the break-up screen: it lists inventory items whose type has break-up table rows, lets the
 * player toggle them into a break list, shows the combined results and sends the break request.
 * OnSelectBreakUpItem stores each selected item's results by unique ID. RefreshResultList merges
 * those into per-class totals, which fill the result grid and decide whether the break-up button
 * shows. OnBreakUp checks inventory space and asks for confirmation, and its callback sends the
 * request. BreakUpRefresh removes the broken items from the inventory and rebuilds the list, while
 * Clear destroys every result object and resets all state.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakUpUI : MonoBehaviour  {
	
	private GameObject m_InvenItemObj = null;
	private GameObject m_ResultItemObj = null;
	private GameObject m_BreakUpButton = null;
	
	private UIGrid m_SelectItemGrid = null;
	private UIDraggablePanel m_SelectItemDragPanel = null;
	
	private UIGrid m_ResultItemGrid = null;
	private UIDraggablePanel m_ResultItemDragPanel = null;
	
	// 현재 선택된 아이템 리스트
	private List<BreakResultItem> m_CurrentResultList = new List<BreakResultItem>();
	/// <summary>
	/// Row components made for the inventory grid. Rows are created inactive and are activated
	/// together after the grid is filled.
	/// </summary>
	private List<InvenItem> m_CurrentInvenList = new List<InvenItem>();
	
	/// <summary>
	/// Items chosen for breaking, compared by reference. This is what the request sends and what
	/// BreakUpRefresh removes.
	/// </summary>
	private List<DnItem> m_BreakList = new List<DnItem>();
	/// <summary>
	/// Result entries for each selected item, keyed by its UniqueID, so a deselect can drop exactly
	/// that item's share.
	/// </summary>
	private Dictionary<long, List<DnResultItem>> m_DicResultItems = new Dictionary<long, List<DnResultItem>>();
	/// <summary>
	/// Per-class totals, rebuilt from m_DicResultItems on every result refresh. Their count is the
	/// number of result kinds used in the inventory space check.
	/// </summary>
	private Dictionary<int, DnResultItem> m_DicSumResultItem = new Dictionary<int, DnResultItem>();
	
	void Awake()
	{
		m_InvenItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/InvenItem");
		m_ResultItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/BreakResultItem");
		
		m_SelectItemGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIGrid");
		// The draggable panel is looked up on the grid's parent, and each grid Reposition is
		// followed by ResetPosition on it.
		m_SelectItemDragPanel = m_SelectItemGrid.transform.parent.GetComponent<UIDraggablePanel>();
		
		m_ResultItemGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIResultGrid");
		m_ResultItemDragPanel = m_ResultItemGrid.transform.parent.GetComponent<UIDraggablePanel>();
		
		m_BreakUpButton = SundriesFunc.FindChildObject(gameObject, "BreakUpButton");
	}
	
	void Start () {
		// The button stays hidden until at least one result kind exists.
		if(m_BreakUpButton)
			m_BreakUpButton.gameObject.SetActive(false);
	}
			
	public void BreakUpRefresh()
	{
		// Removal must run before Clear, because Clear empties m_BreakList.
		for(int i = 0; i < m_BreakList.Count; i++)
		{
			Task<PlayerTask>.Instance.Inventory.RemoveItem(m_BreakList[i].UniqueID);
		}
		
		Clear();
		RefreshList();
	}
	
	public void RefreshList()
	{
		WebPacketWaitBox.Instance.SetImgDisable();
		WebPacketWaitBox.Instance._Show(true);
		
		DnGUITools.ClearChildren(m_SelectItemGrid.gameObject);
		m_CurrentInvenList.Clear();
		
		List<DnItem> items = new List<DnItem>();
		items.AddRange(Task<PlayerTask>.Instance.Inventory.GetList().ToArray());
		
		for (int i = 0; i < items.Count; ++i)
		{
          	// An item is listed only when the breakup table returns a row list for its item type.
          	// A null lookup leaves it out.
          	List<ITableHeader> breakUpHeaders  = Singleton<DnTableMng>.Instance.Value2ItemList<int>("breakup", "_ItemType", (byte)items[i].m_ItemType, false, false);
          	if (breakUpHeaders != null)
            {
				AddInvenItem(items[i]);
          	}
		}
		
		// Rows are activated only after the whole list is built, then the grid is laid out once.
		for(int i = 0; i < m_CurrentInvenList.Count; i++)
		{
			if(m_CurrentInvenList[i])
				m_CurrentInvenList[i].gameObject.SetActive(true);
		}
		
		m_SelectItemGrid.Reposition();
		m_SelectItemDragPanel.ResetPosition();
		
		WebPacketWaitBox.Instance._Show(false);
	}
	
	private void RefreshResultList()
	{
		DnGUITools.ClearChildren(m_ResultItemGrid.gameObject);
		m_CurrentResultList.Clear();
		
		// Old totals are destroyed and rebuilt from scratch, so a deselected item's amounts never
		// linger in them.
		foreach( KeyValuePair<int, DnResultItem> kVal in m_DicSumResultItem )
			GameObject.Destroy(kVal.Value.gameObject);
		m_DicSumResultItem.Clear();
		
		foreach( KeyValuePair<long, List<DnResultItem>> kVal in m_DicResultItems )
		{
			for(int j = 0; j < kVal.Value.Count; ++j)
			{
				// Entries with the same class ID are summed: results of 1 ~ 3 and 2 ~ 4 for class
				// 100 give one row showing 3 ~ 7.
				if( m_DicSumResultItem.ContainsKey(kVal.Value[j].m_nClassID) )
				{
					m_DicSumResultItem[kVal.Value[j].m_nClassID].m_nResultItemAmount_Min = m_DicSumResultItem[kVal.Value[j].m_nClassID].m_nResultItemAmount_Min + kVal.Value[j].m_nResultItemAmount_Min;
					m_DicSumResultItem[kVal.Value[j].m_nClassID].m_nResultItemAmount_Max = m_DicSumResultItem[kVal.Value[j].m_nClassID].m_nResultItemAmount_Max + kVal.Value[j].m_nResultItemAmount_Max;
				}
				else
				{
					// The first entry of a class is copied into a new item, so adding later
					// amounts leaves the per-item entries unchanged.
					DnResultItem item = DnItem.Create<DnResultItem>(kVal.Value[j].m_nClassID, kVal.Value[j].m_nSeed, kVal.Value[j].m_nCount);
					item.m_nResultItemAmount_Max = kVal.Value[j].m_nResultItemAmount_Max;
					item.m_nResultItemAmount_Min = kVal.Value[j].m_nResultItemAmount_Min;
					
					m_DicSumResultItem.Add(item.m_nClassID, item);
				}
			}
		}
		
		foreach( KeyValuePair<int, DnResultItem> kVal in m_DicSumResultItem )
				AddResultItem( kVal.Value);
		for(int i = 0; i < m_CurrentResultList.Count; i++)
		{
			if(m_CurrentResultList[i])
				m_CurrentResultList[i].gameObject.SetActive(true);
		}
		
		m_ResultItemGrid.Reposition();
		m_ResultItemDragPanel.ResetPosition();
		
		// The button is shown only when there is at least one result to produce.
		if(m_DicSumResultItem.Count > 0)
		{
			if(m_BreakUpButton)
				m_BreakUpButton.gameObject.SetActive(true);
		}
		else
		{
			if(m_BreakUpButton)
				m_BreakUpButton.gameObject.SetActive(false);			
		}
	}
	
	/// <summary>
	/// 인벤토리내의 선택 가능한 아이템 리스트를 추가한다.
	/// </summary>
	private void AddInvenItem(DnItem item)
	{
		GameObject temp =  DnGUITools.AddChildItem(m_SelectItemGrid.gameObject, m_InvenItemObj);
		if(temp)
		{
			InvenItem invenItem = SundriesFunc.GetComponent<InvenItem>(temp);
			if(invenItem)
			{
				if(!m_CurrentInvenList.Contains(invenItem))
				{
					m_CurrentInvenList.Add(invenItem);
				}
				
				invenItem.SetItem(item, CharInfoUI.UI_TYPE.UI_TYPE_BREAKUP);
				
				// Items already in the break list keep their select icon after the list is
				// rebuilt.
				if( m_BreakList.Find(p=>p==item) != null )
					invenItem.ShowSelectIcon(true);
			}
			
			invenItem.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 분해결과 리스트를 추가한다.
	/// </summary>
	private void AddResultItem(DnResultItem item)
	{
		GameObject temp = DnGUITools.AddChildItem(m_ResultItemGrid.gameObject, m_ResultItemObj);
		if(temp)
		{
			BreakResultItem breakResultItem = SundriesFunc.GetComponent<BreakResultItem>(temp);
			if(breakResultItem)
			{
				if(!m_CurrentResultList.Contains(breakResultItem))
				{
					m_CurrentResultList.Add(breakResultItem);
				}
				
				breakResultItem.SetItem(item);
			}
			
			breakResultItem.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Toggles an inventory item in or out of the break list. It returns CEHCK on select and CANCEL
	/// on deselect, and refreshes the result totals either way.
	/// </summary>
	public CharInfoUI.DELETE_RESULT OnSelectBreakUpItem(InvenItem kInvenItem )
	{
		CharInfoUI.DELETE_RESULT eResult = CharInfoUI.DELETE_RESULT.NOT_DELETE;
		
		DnItem invenItem = kInvenItem.GetItem();
		
		List<ITableHeader> breakUpHeaders  = Singleton<DnTableMng>.Instance.Value2ItemList<int>("breakup", "_ItemType", (byte)invenItem.m_ItemType, false, false);
		// 선택하려는 아이템
		if(m_BreakList.Find(p=>p==invenItem)==null)
		{
			m_BreakList.Add(invenItem);
			
			eResult = CharInfoUI.DELETE_RESULT.CEHCK;
			
			List<DnResultItem> resultItems = new List<DnResultItem>();
			
          	foreach (THbreakup header in breakUpHeaders)
            {
                // Only table rows that match both the item's subtype and its grade produce
                // results.
                if ((int)invenItem.m_ItemSubType == header._ItemSubType && (int)invenItem.m_ItemGrade == header._ItemGrade)
                {
					DnItemNetSimple item = new DnItemNetSimple(0, header._ResultItemID, 0);
					
					DnResultItem resultItem = DnItem.Create<DnResultItem>(item.ItemID, 0, item.Count);
					resultItem.m_nResultItemAmount_Min = header._ResultItemAmount_Min;
					resultItem.m_nResultItemAmount_Max = header._ResultItemAmount_Max;
					
					resultItems.Add(resultItem);
                }
          	}
			
			m_DicResultItems.Add(invenItem.UniqueID, resultItems);			
		}
		else
		{
			m_BreakList.Remove(invenItem);
			eResult = CharInfoUI.DELETE_RESULT.CANCEL;
			
			// Deselecting destroys the item's own result objects and drops its entry, so the next
			// refresh leaves them out.
			List<DnResultItem> resultItems = m_DicResultItems[invenItem.UniqueID];
			if(resultItems != null)
			{
				m_DicResultItems.Remove(invenItem.UniqueID);
				
				foreach(DnResultItem item in resultItems)
				{
					Destroy(item.gameObject);
				}
			}
		}
		
		RefreshResultList();
		return eResult;
	}
	
	private void OnBreakUp()
	{
		if( m_BreakList.Count == 0 )
			return;
		// Blocks the break when the inventory cannot take one slot per result kind: with a max of
		// 50, 48 used and 2 result kinds, 50 <= 50 stops it.
		if( Task<PlayerTask>.Instance.Inventory.MaxInventoryCount <= Task<PlayerTask>.Instance.Inventory.CurrentInventoryCount + m_DicSumResultItem.Count )
		{
			MessageBoxUI.Show(string.Empty, Singleton<UIStringMng>.Instance.GetString(5653));
			return;
		}
        string str = string.Format(Singleton<UIStringMng>.Instance.GetString(11491), m_BreakList.Count);
        MessageBoxUI.Show(string.Empty, str, MessageBoxUI.MessageBoxType.OK_CANCEL, new MessageBoxUI.OnReturnCallBack(OnItemDeleteCallBack), null);
	}

	private void OnItemDeleteCallBack(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
	{
		// Only an OK answer sends the request, with unique IDs copied from the break list in
		// order.
		if (eReturnType == MessageBoxUI.MessageBoxReturnType.OK)
		{
			long[] itemid = new long[m_BreakList.Count];
			for( int i = 0; i < itemid.Length; ++i)
			{
				itemid[i] = m_BreakList[i].UniqueID;
			}
			
            for (int j = 0; j < itemid.Length; ++j)
            {
                Debug.Log("BreakItemID : " + itemid[j]);
            }       

			DnReqBreakUpItem req = new DnReqBreakUpItem ();
			req.m_nItemUniqueIDs = itemid;
			Singleton<PmNetworkManager>.Instance.SendWebPacketItem(DnProtocol.eSubCommand_Item.CRAFT_BREAK_UP_ITEM, req);

		}
	}
	
	/// <summary>
	/// Destroys both grids' children and every result object, per-item and summed, then empties all
	/// lists and maps.
	/// </summary>
	public void Clear()
	{
		if(m_BreakUpButton)
			m_BreakUpButton.gameObject.SetActive(false);
		
		DnGUITools.ClearChildren(m_SelectItemGrid.gameObject);
		DnGUITools.ClearChildren(m_ResultItemGrid.gameObject);
		
		m_BreakList.Clear();
		
		m_CurrentInvenList.Clear();
		m_CurrentResultList.Clear();
		
		foreach(KeyValuePair<long, List<DnResultItem>> pList in m_DicResultItems)
		{
			for(int i =0; i <pList.Value.Count; i++)
			{
				Destroy(pList.Value[i].gameObject);
			}
			
			pList.Value.Clear();
		}
		
		m_DicResultItems.Clear();
		
		foreach( KeyValuePair<int, DnResultItem> kVal in m_DicSumResultItem )
			Destroy(kVal.Value.gameObject);
		m_DicSumResultItem.Clear();
	}
}
