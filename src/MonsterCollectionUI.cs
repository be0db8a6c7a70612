/*
 * Lobby menu that lists monster book entries as grid cells under two tabs: an explorer tab
 * filtered by theme group and a find tab filtered by reward type, plus totals of the collection's
 * stat buffs. Open runs ShowStateEffect, then ShowTab builds the sub-tab checkboxes and
 * ChangeCollectionMonster fills the grid. CollectResource turns the current tab, theme, find
 * option and view filter into m_lstCollect. ShowCollectionMonster then takes entries off the front
 * of that list, all of them on the explorer tab or 20 at a time on the find tab, with more added
 * as a drag nears the bottom. While the explorer tab is current, a coroutine polls reward counts
 * once a second to show each theme's alert marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

public class MonsterCollectionUI : LobbyMenuUI
{
    /// <summary>
    /// Batch size for the find tab only; the explorer tab adds every entry in a single call.
    /// </summary>
    private const int MAX_SHOW_ITEM = 20;
    /// <summary>
    /// Theme group IDs 1 to 4 are looked up in ShowTab, and CheckRewardCount polls the same range
    /// into the four-slot m_AlarmPoint.
    /// </summary>
    private const int END_THEMEID = 4;
    /// <summary>
    /// One grid row's height, used to scroll to the row holding the first rewardable entry at five
    /// entries per row.
    /// </summary>
    const float EACH_ROW_HEIGHT                 = 134.04263f;


    /// <summary>
    /// Describes one sub-tab: m_nName becomes the spawned object's name, which OnActivateThemeTab
    /// parses back into a theme ID or an eFIND_OPTION, and m_nText is a string table ID.
    /// </summary>
    private class TabItem
    {
        public int m_nName = 0;
        public int m_nText = 0;
        public bool m_nSelect = false;
        public bool m_bActive = true;
    }

    /// <summary>
    /// The ordinals matter because tab names are cast back to this enum; ShowTab builds tabs only
    /// for BUFF 0, ITEM 1, GOLD 2 and CASH 3.
    /// </summary>
    private enum eFIND_OPTION
    {
        BUFF,
        ITEM,
        GOLD,
        CASH,
        DUNGEON,
    }

    public enum eTAB_OPTION
    {
        EXPLORER,
        FIND,
    }

    /// <summary>
    /// Cast from the number in a view checkbox's name, so the order must match those names.
    /// </summary>
    private enum eVIEW_OPTION
    {
        ALL,
        COMPLETE,
        NOT_COMPLETE,
    }

    public static string _MY_NAME = "MonsterCollectionUI";
    
    /// <summary>
    /// Tests for an instance without the load that Instance can trigger.
    /// </summary>
    static public bool _IS_INSTANCED
    {
        get
        {
            return null != m_Instance;
        }
    }

    static private MonsterCollectionUI m_Instance;
    /// <summary>
    /// Loads the UI deactivated on first use so that its Awake sets m_Instance; the result is still
    /// null when no UIMng exists.
    /// </summary>
    static public MonsterCollectionUI Instance
    {
        get
        {
            if ( m_Instance == null && Singleton<UIMng>.Instance != null )
            {
 
                Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
            }

            return m_Instance;
        }
    }

    private GameObject m_goCollectionBase;
    private GameObject m_goTabBase;

    private UITable             m_kTable = null;
    private UIDraggablePanel    m_kDraggablePanel = null;

    private eTAB_OPTION          m_eCurrentTab = eTAB_OPTION.EXPLORER;
    /// <summary>
    /// Zero is ALL, so nothing is filtered until a view option is chosen.
    /// </summary>
    private eVIEW_OPTION		m_eCurrentView = 0;
    private int                 m_nCurrentTheme = 0;
    private eFIND_OPTION		m_eCurrentFind = eFIND_OPTION.BUFF;

    /// <summary>
    /// Each name is both a child label name and a stat key; ShowStateEffect seeds its totals with
    /// these so their labels show 0 when nothing adds to them.
    /// </summary>
    private string[]             m_strBuffName = new string[] {
        "atk", "def", "hp_max", "Cri"
    };
    private Dictionary<string, UILabel>      m_dicBuffLabel = null;
    /// <summary>
    /// Ends up as the color of the last label found, and is used again for stats that total zero.
    /// </summary>
    private Color                 m_kBuffColor = Color.white;
    
    private UITable             m_kTabTable = null;
    private UIDraggablePanel    m_kTabDraggablePanel = null;

    // 테이블 storing
    private List<THmonsterbook> m_lstCollect = null;
    
    /// <summary>
    /// Alert sprites for the explorer sub-tabs by list position, written by ShowTab and read by
    /// CheckRewardCount.
    /// </summary>
    UISprite[]                     m_AlarmPoint = new UISprite[4];

    PlayerTask                      playerTask                  = null;
    
    /// <summary>
    /// Loads the cell and tab prefabs, finds both tables and maps the buff labels; names that match
    /// no label are simply left out of the map.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_Instance = this;

        m_goCollectionBase = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/MonsterCollection", false );
        m_goTabBase = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/MonsterCollectionOptionItem", false );

        m_kTable = SundriesFunc.GetComponentInChildren<UITable>(gameObject, "CollectionTable");
        m_kDraggablePanel = m_kTable.transform.parent.GetComponent<UIDraggablePanel>();
        // Paging hook: each finished drag can add the next batch of entries.
        m_kDraggablePanel.onDragFinished += OnDragFinished;

        m_dicBuffLabel = new Dictionary<string, UILabel>();
        for (int i=0, end=m_strBuffName.Length; i<end; ++i )
        {
            var strName = m_strBuffName[i];
            var kLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, strName);
            if (null == kLabel)
                continue;

            m_dicBuffLabel.Add(strName, kLabel);

            m_kBuffColor = kLabel.color;
        }

        m_kTabTable = SundriesFunc.GetComponentInChildren<UITable>(gameObject, "TabTable");
        m_kTabTable.sorted = true;
        m_kTabDraggablePanel = m_kTabTable.transform.parent.GetComponent<UIDraggablePanel>();

        m_nCurrentTheme = 1;
        m_lstCollect = new List<THmonsterbook>();
        
        playerTask                      = Task<PlayerTask>.Instance;
    }

    /// <summary>
    /// A second Open while already shown returns after base.Open, skipping the reset; the current
    /// tab is kept, so a tab chosen by SelectTapOpen survives.
    /// </summary>
    public override void Open()
    {
        base.Open();
        
        if (true == DnGUITools.IsActive(gameObject))
        {            
            return;
        }

        DnGUITools.SetActive(gameObject, true);

        m_nCurrentTheme = 1;
        m_eCurrentFind = eFIND_OPTION.BUFF;

        // The event tab is made unclickable by turning off its collider and graying its label.
        var aszCommonItems = new string[] { "Tab_02Event", };
        foreach (var szCommonItem in aszCommonItems)
        {
            var kCheckBox = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, szCommonItem);
            if (null != kCheckBox)
            {
                kCheckBox.collider.enabled = false;
                var kLabel = SundriesFunc.GetComponentInChildren<UILabel>(kCheckBox.gameObject, "Label");
                if (null != kLabel) kLabel.color = Color.gray;
            }
        }

        // ShowTab has to run before the coroutine, because on the explorer tab it fills the
        // m_AlarmPoint entries that CheckRewardCount reads.
        ShowStateEffect();
        // Passing false keeps the tab and grid panels where they are when the menu opens.
        ShowTab(false);
        ChangeCollectionMonster(false);

        StartCoroutine( CheckRewardCount() );
    }
    
    /// <summary>
    /// Stores the tab before Open so ShowTab picks it; if the menu is already open, Open returns
    /// early and only the stored tab changes.
    /// </summary>
    public void SelectTapOpen(eTAB_OPTION tabOption)
    {
        m_eCurrentTab = tabOption;
        Open();
    }

    /// <summary>
    /// The object is hidden before the base class runs its own close.
    /// </summary>
    public override void Close()
    {
        DnGUITools.SetActive(gameObject, false);

        base.Close();
    }

    private void OnClose()
    {
        Close();
    }

    /// <summary>
    /// Subscribes only while enabled; OnDisable removes the same handler.
    /// </summary>
    private void OnEnable()
    {
        EtMessenger.AddListener("Refresh Monster Collection", RefreshMonsterCollection);
    }
    
    private void OnDisable()
    {
        EtMessenger.RemoveListener("Refresh Monster Collection", RefreshMonsterCollection);
    }

    /// <summary>
    /// Checkbox callbacks also fire on uncheck, so only the newly checked tab acts. The coroutine
    /// is restarted here because it ends once the tab leaves EXPLORER.
    /// </summary>
    private void OnActivateExploration(bool bChecked)
    {
        if (!bChecked)
            return;

        m_eCurrentTab = eTAB_OPTION.EXPLORER;
        ShowTab();
        ChangeCollectionMonster();
        
        StartCoroutine( CheckRewardCount() );
    }

    private void OnActivateEvent(bool bChecked)
    {
        if (!bChecked)
            return;


    }

    private void OnActivateFind(bool bChecked)
    {
        if (!bChecked)
            return;
        
        m_eCurrentTab = eTAB_OPTION.FIND;
        ShowTab();
        ChangeCollectionMonster();
    }

    /// <summary>
    /// The clicked checkbox's name holds a number whose meaning depends on the tab: a theme ID
    /// under explorer, an eFIND_OPTION ordinal under find.
    /// </summary>
    private void OnActivateThemeTab(bool bChecked)
    {
        if (!bChecked)
            return;

        switch (m_eCurrentTab)
        {
        case eTAB_OPTION.EXPLORER:
            m_nCurrentTheme = SundriesFunc.GetNumber(UICheckbox.current.name);
            break;
        case eTAB_OPTION.FIND:
            m_eCurrentFind = (eFIND_OPTION)SundriesFunc.GetNumber(UICheckbox.current.name);
            break;
        }

        ChangeCollectionMonster();
    }

    private void OnSelectViewOption(bool bChecked)
    {
        if (!bChecked)
            return;
		
		m_eCurrentView = (eVIEW_OPTION)SundriesFunc.GetNumber(UICheckbox.current.name);

        ChangeCollectionMonster();
    }

    /// <summary>
    /// Rebuilds the sub-tabs for the current tab; the explorer tab gets one tab per theme found in
    /// the "theme" table, and the find tab gets four fixed tabs.
    /// </summary>
    private void ShowTab(bool bDragPnlResetPosition = true)
    {
        SundriesFunc.RefreshTablePanel(m_kTabTable);

        List<TabItem> lstTabItem = new List<TabItem>();

        switch (m_eCurrentTab)
        {
        case eTAB_OPTION.EXPLORER:
            {
                // Checks the matching main tab too, so opening through SelectTapOpen shows the
                // right one.
                var kCheckBox = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Tab_01Exploration");
                if (kCheckBox)
                    kCheckBox.isChecked = true;

                for (int i = 1; i <= END_THEMEID; ++i )
                {
                    THtheme kTHTheme = Singleton<DnTableMng>.Instance.Value2Item<int>("theme", "_ThemeGroupID", i ) as THtheme;

                    if (null == kTHTheme)
                        continue;

                    lstTabItem.Add(new TabItem
                    {
                        m_nName = i,
                        m_nText = kTHTheme._GroupName,
                        m_nSelect = (m_nCurrentTheme == i),
                        m_bActive = true,
                    });
                }

                break;
            }
        case eTAB_OPTION.FIND:
            {
                var kCheckBox = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Tab_03Find");
                if (kCheckBox)
                    kCheckBox.isChecked = true;

                // The find tabs are listed as gold, cash, item, buff, and each m_nName equals its
                // eFIND_OPTION ordinal.
                lstTabItem.Add(new TabItem
                {
                    m_nName = 2,
                    m_nText = 8919,
                    m_nSelect = (eFIND_OPTION.GOLD == m_eCurrentFind),
                });

                lstTabItem.Add(new TabItem
                {
                    m_nName = 3,
                    m_nText = 8920,
                    m_nSelect = (eFIND_OPTION.CASH == m_eCurrentFind),
                });

                lstTabItem.Add(new TabItem
                {
                    m_nName = 1,
                    m_nText = 8921,
                    m_nSelect = (eFIND_OPTION.ITEM == m_eCurrentFind),
                });

                lstTabItem.Add(new TabItem
                {
                    m_nName = 0,
                    m_nText = 8923,
                    m_nSelect = (eFIND_OPTION.BUFF == m_eCurrentFind),
                });

                break;
            }
        }

        // Starts at -1 so the first pass gives 0. It advances even when a spawn fails, so it keeps
        // counting positions in lstTabItem.
        int index = -1;

        foreach (var element in lstTabItem)
        {
            ++index;
            
            var newitem = DnGUITools.AddChildItem(m_kTabTable.gameObject, m_goTabBase);
            if (null == newitem)
                continue;

            newitem.name = element.m_nName.ToString();
            
            
            var checkbox = newitem.GetComponentInChildren<UICheckbox>();
			UISprite alertSprite = null;

			if(checkbox)
			{
				// Sharing the table as the radio root keeps one sub-tab checked, and all of them
				// report to this object's handlers.
				checkbox.radioButtonRoot = m_kTabTable.transform;
				checkbox.eventReceiver = this.gameObject;
				checkbox.startsChecked = element.m_nSelect;

				alertSprite = SundriesFunc.GetComponentInChildren<UISprite>(checkbox.gameObject, "SkillPointBack");
			}


			var label = SundriesFunc.GetComponentInChildren<UILabel>(newitem, "Label");

            if (checkbox)
                label.text = Singleton<UIStringMng>.Instance.GetString(element.m_nText);

            if (!element.m_bActive)
            {
                if (checkbox)
                    checkbox.collider.enabled = false;

                if (label)
                    label.color = Color.gray;
            }

            switch (m_eCurrentTab)
            {
            case eTAB_OPTION.FIND:
				{
					// Find tabs hide their alert marker; explorer tabs keep theirs for
					// CheckRewardCount, up to four of them.
					if(alertSprite.transform.parent.gameObject.activeSelf)
						alertSprite.transform.parent.gameObject.SetActive(false);
				}
                break;
            case eTAB_OPTION.EXPLORER:
                {
                    if (m_AlarmPoint.Length > index)
                        m_AlarmPoint[index] = alertSprite;

                }
                break;
            }
        }

        m_kTabTable.Reposition();
        // The panel is only moved back to the top when the caller asks for it.
        if (true == bDragPnlResetPosition)
            m_kTabDraggablePanel.ResetPosition();
    }

    /// <summary>
    /// Order matters: the list is rebuilt from the current filters before the table refresh and the
    /// first batch.
    /// </summary>
    private void ChangeCollectionMonster(bool bDragPnlResetPosition = true)
    {
        CollectResource();
        SundriesFunc.RefreshTablePanel( m_kTable );
        ShowCollectionMonster(bDragPnlResetPosition);
    }

    /// <summary>
    /// Moves up to one batch from the front of m_lstCollect into the grid and returns at once when
    /// the list is empty; the rest stays queued for OnDragFinished.
    /// </summary>
    void ShowCollectionMonster(bool bDragPnlResetPosition = true)
    {
        if (0 == m_lstCollect.Count)
        {
            return;
        }

        // 한번에 20개씩 보여준다.
        int count = 0;

        switch (m_eCurrentTab)
        {
        case eTAB_OPTION.EXPLORER:
            count = m_lstCollect.Count;
            break;
        case eTAB_OPTION.FIND:
            count = System.Math.Min(MAX_SHOW_ITEM, m_lstCollect.Count);
            break;
        }

        // An empty table means this is the first batch, the only case in which the panel position
        // is reset.
        bool bEmpty = m_kTable.transform.childCount == 0;

        // float.MinValue means no rewardable entry has been seen in this batch.
        float fScrollMoveDist = float.MinValue;

        // 기존 목록의 항목 갯수 저장
        int showCount = m_kTable.gameObject.transform.childCount;

        for (int i = 0; i < count; ++i)
        {
            var resource = m_lstCollect[i];

            var newCol = DnGUITools.AddChildItem(m_kTable.gameObject, m_goCollectionBase);
            if (newCol == null)
                continue;

            // 절대 변경 불가, 출력 순서를 정해준다.
            newCol.name = string.Format("MonsterCollection_{0:00}_{1:000}", (int)m_eCurrentTab, showCount + i);

            var costume = SundriesFunc.GetComponent<MonsterCollection>(newCol);
            if (null == costume)
                continue;

            costume.SetMonsterCollection(resource);

            if (fScrollMoveDist == float.MinValue &&
                Task<CollectionTask>.Instance.CanMonsterCollectionReward(resource._MonsterID))
            {
                // Row index times row height: i 7 gives row 1, a distance of about 134.04.
                fScrollMoveDist = EACH_ROW_HEIGHT * (int)(i / 5.0f);
            }
        }

        // Dropping the shown entries makes the next call continue where this one stopped.
        m_lstCollect.RemoveRange(0, count);
        if (0 == m_lstCollect.Count)
        {
            // Pads the last row to five cells: 23 entries give 5 - 3 = 2 fillers, and 25 give 5,
            // which fails the test, so none are added.
            int iEmptyItemCnt = 5 - count % 5;
            if (iEmptyItemCnt < 5)
            {
                for (int i = 0; i < iEmptyItemCnt; ++i)
                {
                    var newCol = DnGUITools.AddChildItem(m_kTable.gameObject, m_goCollectionBase);
                    if (newCol == null)
                        continue;

                    // 절대 변경 불가, 출력 순서를 정해준다.
                    newCol.name = string.Format("MonsterCollection_{0:00}_{1:000}", (int)m_eCurrentTab, 990 + i);

                    // Fillers keep only UIDragPanelContents and their collider, so they stay inert
                    // yet still drag the panel.
                    var kBehaviours = newCol.GetComponentsInChildren<Behaviour>();
                    foreach (var kBehaviour in kBehaviours)
                    {
                        if (kBehaviour is UIDragPanelContents)
                            continue;

                        kBehaviour.enabled = false;
                    }

                    newCol.collider.enabled = true;
                }
            }
        }
        
        m_kTable.Reposition();
        if(bDragPnlResetPosition && bEmpty)
            m_kDraggablePanel.ResetPosition();

        // Only the explorer tab scrolls. Subtracting the panel's current y turns the row offset
        // into a relative move.
        if (eTAB_OPTION.EXPLORER == m_eCurrentTab && float.MinValue != fScrollMoveDist)
        {
            fScrollMoveDist -= m_kDraggablePanel.gameObject.transform.localPosition.y;
            m_kDraggablePanel.MoveRelative(new Vector3(0.0f, fScrollMoveDist, 0.0f));
        }
    }

    /// <summary>
    /// Message handler that recomputes the stat totals and rebuilds the grid from the current
    /// filters.
    /// </summary>
    void RefreshMonsterCollection()
    {
        ShowStateEffect();
        ChangeCollectionMonster();
    }

    /// <summary>
    /// Sums, per stat name, the first value of every state result linked to the buff resources
    /// returned by CollectionTask, then writes each total to its label if one was mapped.
    /// </summary>
    void ShowStateEffect()
    {
        var StateList = Task<CollectionTask>.Instance.GetMonsterCollectionBuffResource();

        // 해당 몬스터 도감 능력치 리스트
        Dictionary<string, int> MonBuff = new Dictionary<string, int>();

        foreach (var name in m_strBuffName)
        {
            MonBuff.Add(name, 0);
        }

        // 리스트 돌면서 
        // 현재 몬스터에 해당하는 값 추가
        foreach (var Monster in StateList)
        {
            var lstState = Singleton<DnTableMng>.Instance.Value2ItemList<int>(
                "stateresult", "_StateResultID", Monster._StateResultID);
            
            if (lstState == null || lstState.Count == 0)
                continue;

            // 몬스터에서 나오는 스택수만큼 
            foreach (THstateresult state in lstState)
            {
                var ss = DnStateEffect.CreateProperty(state, 0, 0);

                // 값이 같은 능력치 있을 경우 합산
                if (!MonBuff.ContainsKey(ss.state))
                    MonBuff.Add(ss.state, 0);
                // Values are cast to int before adding, so fractions are dropped. Stats outside
                // m_strBuffName are summed too but have no label, so they are skipped below.
                MonBuff[ss.state] += (int)ss.valueInfo.value1;
            }
        }

        // 출력
        // 리스트 UI 돌면서 총합만큼 출력
        foreach (var keyvalue in MonBuff)
        {
            UILabel label;

            if (!m_dicBuffLabel.TryGetValue(keyvalue.Key, out label))
                continue;

            // Thousands separators: 12345 shows as "12,345"; zero shows as "0" in the base label
            // color, any other total in white.
            label.text = keyvalue.Value.ToString("#,##0");

            if (0 == keyvalue.Value) label.color = m_kBuffColor;
            else label.color = Color.white;
        }
    }
    
    /// <summary>
    /// Rebuilds m_lstCollect from the monsterbook table: rows of the current theme under explorer,
    /// or every row under find. Then the view filter and, on the find tab, the reward-type filter
    /// are applied.
    /// </summary>
    void CollectResource()
    {
        m_lstCollect.Clear();

        // 테이블
        IEnumerable<ITableHeader> kEnumerable = null;
        switch (m_eCurrentTab)
        {
        case eTAB_OPTION.EXPLORER:
            kEnumerable = Singleton<DnTableMng>.Instance.Value2ItemList<int>(
                "monsterbook", "_ThemeGroupID",  m_nCurrentTheme);
            break;

        case eTAB_OPTION.FIND:
            kEnumerable = Singleton<DnTableMng>.Instance.GetTable("monsterbook").GetItemList();
            break;
        }

        if (null == kEnumerable)
            return;

        CollectionTask.MonsterCollection info = null;

        // 몬스터 중복 방지
        HashSet<int> _set = new HashSet<int>();

        foreach (var header in kEnumerable)
        {
            THmonsterbook resource = header as THmonsterbook;
            if (_set.Contains(resource._MonsterID))
                continue;
            _set.Add(resource._MonsterID);

            #region Filter
            info = Task<CollectionTask>.Instance.GetMonsterCollections(resource._MonsterID);
            switch (m_eCurrentView)
            {
            case eVIEW_OPTION.COMPLETE:
                // COMPLETE keeps only monsters with a record in the MASTER state, while
                // NOT_COMPLETE keeps those with no record or any other state.
                if (null == info)
                    continue;

                Debug.Log(string.Format("{0}/{1}", info.m_nCount, info.RESOURCE._Mastery));

                if( info.GetCollectionState() != CollectionTask.eCOLLECTION_STATE.MASTER)
                    continue;
				break;
                
            case eVIEW_OPTION.NOT_COMPLETE:
                if (null != info && info.GetCollectionState() == CollectionTask.eCOLLECTION_STATE.MASTER)
                    continue;
                break;
            }

            if (eTAB_OPTION.FIND == m_eCurrentTab)
            {
                switch (m_eCurrentFind)
                {
                    case eFIND_OPTION.GOLD:
                        if (0 == resource._Gold)
                            continue;
                        break;
                    case eFIND_OPTION.CASH:
                        if (0 == resource._Cash)
                            continue;
                        break;
                    case eFIND_OPTION.ITEM:
                        // An ITEM entry needs either an item ID or a treasure class ID.
                        if (0 == resource._ItemID && 0 == resource._TreasureClassID)
                            continue;
                        break;
                    case eFIND_OPTION.DUNGEON:
                        if (0 == resource._DungeonID)
                            continue;
                        break;

                    case eFIND_OPTION.BUFF:
                        if (0 == resource._StateResultID)
                            continue;
                        break;
                }
            }
            #endregion

            // When a collection record exists its resource is listed, otherwise the raw table row
            // is.
            if (null != info)
            {
                m_lstCollect.Add(info.RESOURCE);
            }
            else
            {
                m_lstCollect.Add(resource);
            }
        }
    }

    /// <summary>
    /// Polls once a second while the explorer tab is current; theme ID i + 1 drives
    /// m_AlarmPoint[i], and each marker's parent is switched only when its state changes.
    /// </summary>
    IEnumerator CheckRewardCount()
    {
        while (eTAB_OPTION.EXPLORER == m_eCurrentTab)
        {
            for (int i = 0; i < END_THEMEID; ++i )
            {
                var nCount = Task<CollectionTask>.Instance.NeedMonsterCollectionGetRewardCount(i + 1);
                if (0 == nCount)
                {
                    if(m_AlarmPoint[i].transform.parent.gameObject.activeSelf)
                        m_AlarmPoint[i].transform.parent.gameObject.SetActive(false);
                }
                else if( !m_AlarmPoint[i].transform.parent.gameObject.activeSelf )
                {
                    m_AlarmPoint[i].transform.parent.gameObject.SetActive(true);
                }
            }
            
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Loads the next batch once a finished drag has pulled past the end of the content.
    /// </summary>
    void OnDragFinished()
    {
        if (false == IsDragFinished(m_kDraggablePanel))
            return;
        ShowCollectionMonster();
    }

    /// <summary>
    /// The sum reduces to kMin.y minus the clip bottom (clip.y - w/2), compared with 20% of w. With
    /// w 500 and clip.y 0 the bottom is -250, so a kMin.y of -100 gives 150 &gt; 100, which is
    /// true.
    /// </summary>
    bool IsDragFinished(UIDraggablePanel kDragPanel)
    {
        var kBounds = kDragPanel.bounds;
        var kMin = (Vector2)kBounds.min;
        var kMax = (Vector2)kBounds.max;

        var kClipRegion = kDragPanel.panel.clipRange;
        var fHalf = kClipRegion.w * 0.5f;

        float fPlayBottomLine = kMax.y - fHalf - kClipRegion.y;
        float fContBottomLine = kMax.y - kMin.y;
        float fLeaveSpace = kClipRegion.w * 0.2f;

        return fPlayBottomLine + kClipRegion.w - fContBottomLine > fLeaveSpace;
    }

    /// <summary>
    /// Opens the help page that matches the current tab, and does nothing when OperatorTask has no
    /// instance.
    /// </summary>
    void OnHelp()
    {
        if (null == Task<OperatorTask>.Instance)
            return;

        switch (m_eCurrentTab)
        {
        case eTAB_OPTION.EXPLORER:
            Task<OperatorTask>.Instance.OnUIHelp("CollectionExplor");
            break;
        case eTAB_OPTION.FIND:
            Task<OperatorTask>.Instance.OnUIHelp("CollectionFind");
            break;
        }
    }
}
