/*
 * Drives a crafting window that builds main-category tabs, sub-category tabs and a list of recipe
 * results from the "craftcategory" and "craftrecipe" tables, and shows the materials, gold cost
 * and success rates of one recipe. RefreshList rebuilds both tab rows and then calls
 * RefreshResultlist, which lists the recipes of the current category ID filtered by the class
 * picked in a popup. RefreshResultInfo first resets the material slots, rate labels and craft
 * button, then fills them from a recipe, storing the recipe ID and enabling the button only when
 * the materials and gold suffice. OnCraft sends that stored ID together with the item unique IDs
 * collected during RefreshResultInfo, so a meaningful craft request depends on RefreshResultInfo
 * having run for the chosen recipe. The public current-category fields are reset through
 * SetInitDefault, which Awake and Clear both call.
 */
using System;
using System.Collections.Generic;
using GameTable;
using UnityEngine;

using Protocol;


public class CraftUI : MonoBehaviour
{
    //=========================================================================================
    private const eCRAFT_MAINCATEGORY_TYPE DEFAULT_CRAFT_MAINCATEGORY_TYPE = eCRAFT_MAINCATEGORY_TYPE.MAINCATEGORY_1;
    /// <summary>
    /// Public so callers can pass it as the sub-category argument of SetInitDefault; it is also
    /// that parameter's default.
    /// </summary>
    public const int DEFAULT_CRAFT_SUBCATEGORY_TYPE = 1;
    private const eCRAFT_CATEGORYID_TYPE DEFAULT_CRAFT_CATEGORYID_TYPE = eCRAFT_CATEGORYID_TYPE.CATEGORYID_1;
    //=========================================================================================
    private const int CRAFT_MATERIAL_ITEM_MAXCOUNT = 5;
    //=========================================================================================
    private GameObject m_MainTabItemObj = null;
    private GameObject m_SubTabItemObj = null;
    private GameObject m_ResultItemObj = null;
    private UIGrid m_MainTabGrid = null;
    private UIGrid m_SubTabGrid = null;
    private UIGrid m_ResultItemGrid = null;
    private UIDraggablePanel m_MainTabDragPanel = null;
    private UIDraggablePanel m_SubTabDragPanel = null;
    private UIDraggablePanel m_ResultItemDragPanel = null;
    private List<CraftResultTabItem> m_ResultList = new List<CraftResultTabItem>();
    private List<CraftMainTabItem> m_MainTabList = new List<CraftMainTabItem>();
    private List<CraftSubTabItem> m_SubTabList = new List<CraftSubTabItem>();
    private List<DnItem> m_ResultItemList = null;
    
    private UIPopupList m_PopupList = null;

    private List<string> m_PopListItemList = new List<string>();

    /// <summary>
    /// Index 0 of the popup list; RefreshResultlist treats class type 0 as "no class filter".
    /// </summary>
    private string DEFAULT_POPUP_CLASS = Singleton<UIStringMng>.Instance.GetString(12028);
    /// <summary>
    /// Used as an index into m_PopListItemList and compared with the numbers in a recipe's _Class
    /// column, so the popup entries must line up with the ActorType values 0 to 4.
    /// </summary>
    private DnActorState.ActorType m_eClassType = DnActorState.ActorType.NONE;            // 직업
    /// <summary>
    /// Loaded on the first RefreshList call and reused afterwards.
    /// </summary>
    private EtTable m_nCraftcategoryTable = null;
    /// <summary>
    /// Next main category number AddMainTab will accept; reset to 1 at the start of each
    /// RefreshList.
    /// </summary>
    private int m_nTabCount = 1;
    //=========================================================================================
    public eCRAFT_MAINCATEGORY_TYPE m_CurMainCategoryType   = eCRAFT_MAINCATEGORY_TYPE.MAINCATEGORY_1;
    public int m_nCurSubCategoryType                        = DEFAULT_CRAFT_SUBCATEGORY_TYPE;
    public eCRAFT_CATEGORYID_TYPE m_nCurCategoryID          = eCRAFT_CATEGORYID_TYPE.CATEGORYID_1;
    //=========================================================================================
    private UILabel m_SP_RateLabel                              =null;
    private UILabel m_RateLabel                                 =null;
    private UILabel m_MainTabLabel                              =null;
    private UIImageButton m_CraftButton                         =null;
    private UILabel m_NeedGoldLabel                             =null;
    private ItemUI[] m_arrMaterialItemIcon                      =new ItemUI[CRAFT_MATERIAL_ITEM_MAXCOUNT];
    private UILabel[] m_arrMaterialItemLabel                    =new UILabel[CRAFT_MATERIAL_ITEM_MAXCOUNT];
    /// <summary>
    /// Stays 0 unless RefreshResultInfo finds the recipe craftable; OnCraft sends whatever value is
    /// held here.
    /// </summary>
    private int m_nCraftrecipeTableID                           =0;
    /// <summary>
    /// Holds one unique ID per sufficient material, in material order, rebuilt on every
    /// RefreshResultInfo call.
    /// </summary>
    private List<long> m_arrCraftItemUniqueIDs                  =new List<long>();
    private string m_strRate                                    = Singleton<UIStringMng>.Instance.GetString( 7173 );
    private string m_strSRate                                   = Singleton<UIStringMng>.Instance.GetString( 11503 );

	/// <summary>
	/// Resets the category selection, loads the three tab prefabs and caches child widgets by name;
	/// each grid's parent object is expected to carry the drag panel that scrolls it.
	/// </summary>
	void Awake()
    {
        SetInitDefault();
        m_MainTabItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/CraftMainTabItem");
        m_SubTabItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/CraftSubTabItem");
        m_ResultItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/CraftResultTabItem");

        m_MainTabGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIMainTabGrid");
        m_MainTabDragPanel = m_MainTabGrid.transform.parent.GetComponent<UIDraggablePanel>();
        m_SubTabGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UISubTabGrid");
        m_SubTabDragPanel = m_SubTabGrid.transform.parent.GetComponent<UIDraggablePanel>();
        m_ResultItemGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIResultGrid");
        m_ResultItemDragPanel = m_ResultItemGrid.transform.parent.GetComponent<UIDraggablePanel>();
        m_SP_RateLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "CraftSPRateLabel");
        m_RateLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "CraftRateLabel" );
        m_MainTabLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "MainTabLabel" );
        m_NeedGoldLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "CostGoldLabel" );
        // Slots are found by name with the index appended, so children must be named "ItemUI0" to
        // "ItemUI4" and "MaterialCountLabel0" to "MaterialCountLabel4".
        for (int i = 0; i < CRAFT_MATERIAL_ITEM_MAXCOUNT; i++)
        {
            m_arrMaterialItemIcon[i] = SundriesFunc.GetComponentInChildren<ItemUI>(gameObject, "ItemUI"+i);
            m_arrMaterialItemLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "MaterialCountLabel" + i);
        }
        m_CraftButton = SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "CraftButton" );

        m_PopListItemList.Add(DEFAULT_POPUP_CLASS);
        m_PopListItemList.Add(Singleton<UIStringMng>.Instance.GetString(4207));
        m_PopListItemList.Add(Singleton<UIStringMng>.Instance.GetString(4208));
        m_PopListItemList.Add(Singleton<UIStringMng>.Instance.GetString(4209));
        m_PopListItemList.Add(Singleton<UIStringMng>.Instance.GetString(4210));

        GameObject PopupListPanel = SundriesFunc.FindChildObject(gameObject, "PopupListPanel");
        m_PopupList = SundriesFunc.GetComponentInChildren<UIPopupList>(PopupListPanel, "Popup List");
        // Popup items are added in the same order as m_PopListItemList so that a selected string
        // maps back to the same index in OnSortChange.
        for (int i = 0; i < m_PopListItemList.Count; ++i)
        {
            m_PopupList.items.Add(m_PopListItemList[i]);
        }
    }
	

	/// <summary>
	/// When a local actor exists, its actor type is copied into the class filter and used directly
	/// as the index of the popup entry to select.
	/// </summary>
	void OnEnable()
    {
        if (DnActor.s_LocalActor)
        {
            m_eClassType = DnActor.s_LocalActor.State.actorType;
            m_PopupList.selection = m_PopListItemList[(int)m_eClassType];
        }
    }

    /// <summary>
    /// Resets category selection and collected material IDs and destroys every tab and result row;
    /// the stored recipe ID and the material labels are left as they are.
    /// </summary>
    public void Clear()
    {
        SetInitDefault();
        m_arrCraftItemUniqueIDs.Clear();

        DnGUITools.ClearChildren(m_ResultItemGrid.gameObject);
        m_ResultList.Clear();

        DnGUITools.ClearChildren(m_MainTabGrid.gameObject);
        DnGUITools.ClearChildren(m_SubTabGrid.gameObject);
        m_MainTabList.Clear();
        m_SubTabList.Clear();
    }


    /// <summary>
    /// Maps the selected popup string back to its index and uses that as the class type; for
    /// example picking the third entry sets the class to 2. Re-selecting the current class returns
    /// without rebuilding, while a string not in the list leaves the class unchanged but still
    /// rebuilds the result list.
    /// </summary>
    void OnSortChange(string sSort)
    {
        for( int i=0; i<m_PopListItemList.Count; ++i )
        {
            if(m_PopListItemList[i].Equals(sSort) == true)
            {
                if((int)m_eClassType == i)
                {
                    return;
                }
                m_eClassType = (DnActorState.ActorType)i;
                break;
            }
        }
        RefreshResultlist();
    }


    /// <summary>
    /// _Class is a semicolon-separated list of class numbers, so "1;3" matches class 1 or 3. Every
    /// piece must parse as an integer, since Convert.ToInt32 throws on an empty or non-numeric
    /// piece.
    /// </summary>
    private bool CheckClassType(THcraftrecipe table)
    {
        string[] class_type = table._Class.Split(';');
        for (int i = 0; i < class_type.Length; ++i)
        {
            if ((int)m_eClassType == Convert.ToInt32(class_type[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only stores the three selection values; nothing is rebuilt until RefreshList or
    /// RefreshResultlist is called.
    /// </summary>
    public void SetInitDefault( eCRAFT_MAINCATEGORY_TYPE mainCategoryType = eCRAFT_MAINCATEGORY_TYPE.MAINCATEGORY_1, int subCategoryType = DEFAULT_CRAFT_SUBCATEGORY_TYPE, eCRAFT_CATEGORYID_TYPE categoryID = eCRAFT_CATEGORYID_TYPE.CATEGORYID_1 )
    {
        m_CurMainCategoryType = mainCategoryType;
        m_nCurSubCategoryType = subCategoryType;
        m_nCurCategoryID = categoryID;
    }


    /// <summary>
    /// The reset runs before the null check, so passing null leaves an empty panel with zero rates,
    /// zero gold, all slots hidden and the craft button disabled.
    /// </summary>
    public void RefreshResultInfo( THcraftrecipe info )
    {   
        for (int i = 0; i < CRAFT_MATERIAL_ITEM_MAXCOUNT; ++i)
        {
            m_arrMaterialItemIcon[i].gameObject.SetActive(false);
            m_arrMaterialItemLabel[i].text = "0/0";
            m_arrMaterialItemLabel[i].color = Color.white;
        }

        if (m_RateLabel)
        {
            m_RateLabel.text = m_strRate +string.Format(" {0:0.00}%", 0 );
        }

        if( m_SP_RateLabel )
        {
            m_SP_RateLabel.text = m_strSRate + string.Format(" {0:0.00}%", 0 );
        }

        if (m_CraftButton)
        {
            m_CraftButton.enabled = false;
        }

        if (m_NeedGoldLabel)
        {
            m_NeedGoldLabel.color = Color.white;
            m_NeedGoldLabel.text = "0";
        }

        // Cleared here so IDs gathered for a previously shown recipe cannot be sent with this one.
        m_nCraftrecipeTableID = 0;
        m_arrCraftItemUniqueIDs.Clear();

        if (info == null)
            return;

        if (m_NeedGoldLabel)
        {
            m_NeedGoldLabel.text = info._NeedGold.ToString();
        }

        if (!Task<PlayerTask>.Instance.Inventory.IsEnoughGold(info._NeedGold))
        {
            if (m_NeedGoldLabel)
            {
                m_NeedGoldLabel.color = Color.red;
            }
        }
        else
        {
            if (m_NeedGoldLabel)
            {
                m_NeedGoldLabel.color = Color.white;
            }
        }

        float fResultRate = 0;

        // Rates are stored in hundredths of a percent: a _SuccessRate of 7550 becomes 75.5 and is
        // shown as " 75.50%" after the label text.
        if ( m_RateLabel )
        {
            fResultRate = info._SuccessRate * 0.01f;
            m_RateLabel.text = m_strRate + string.Format(" {0:0.00}%", fResultRate);
        }

        if( m_SP_RateLabel )
        {
            fResultRate = info._SpecialSuccessRate * 0.01f;
            m_SP_RateLabel.text = m_strSRate + string.Format(" {0:0.00}%", fResultRate);
        }

        // The flag can only become true through material 1, and any later listed material that
        // fails sets it back to false. For example, material 1 sufficient but material 3 short
        // gives false, and a recipe whose material 1 ID is 0 is never craftable here.
        bool bEnemyCraft = false;
        if (info._Material1_ItemID > 0)
        {
            bEnemyCraft = SetMaterialItem(0, info._Material1_ItemID, info._Material1_Amount);
        }

        if (info._Material2_ItemID > 0)
        {
            if (SetMaterialItem(1, info._Material2_ItemID, info._Material2_Amount) == false)
            {
                if (bEnemyCraft == true)
                {
                    bEnemyCraft = false;
                }
            }
        }

        if (info._Material3_ItemID > 0)
        {
            if (SetMaterialItem(2, info._Material3_ItemID, info._Material3_Amount) == false)
            {
                if (bEnemyCraft == true)
                {
                    bEnemyCraft = false;
                }
            }
        }

        if (info._Material4_ItemID > 0)
        {
            if (SetMaterialItem(3, info._Material4_ItemID, info._Material4_Amount) == false)
            {
                if (bEnemyCraft == true)
                {
                    bEnemyCraft = false;
                }
            }
        }

        // Gold is checked again because the red colouring above does not block crafting; both
        // conditions must hold before the recipe ID is stored and the button enabled.
        if (bEnemyCraft == true && Task<PlayerTask>.Instance.Inventory.IsEnoughGold(info._NeedGold))
        {
            m_nCraftrecipeTableID = info.TableID;
            if (m_CraftButton)
            {
            	m_CraftButton.enabled = true;
            }
        }
    }

    /// <summary>
    /// Creates a display item parented to this UI, shows it in slot nNum and compares the inventory
    /// count with the required amount. It returns true only when the item was created, the count
    /// label exists and the player holds at least nItemAmount; on success it records the unique ID
    /// of the first inventory entry found for that item ID.
    /// </summary>
    private bool SetMaterialItem(int nNum, int nItemID, int nItemAmount)
    {
        bool bEnemyMaterial = false;

        THitem smallItemInfo = Singleton<DnTableMng>.Instance.GetItem<THitem>(nItemID);

        DnItemNetSimple iteminfo = new DnItemNetSimple(0, nItemID, 0);
        DnItem item = DnItem.Create(iteminfo.ItemID, 0, (int)iteminfo.Count);

        if (item == null)
            return false;

        item.transform.parent = this.transform;

        if (m_arrMaterialItemIcon[nNum])
        {
            m_arrMaterialItemIcon[nNum].gameObject.SetActive(true);
            m_arrMaterialItemIcon[nNum].SetItem(item);
        }
        
        if (m_arrMaterialItemLabel[nNum])
        {
            // Example: 2 held against 3 required shows "2/3" in red and returns false; 3 or more
            // shows green and returns true.
            int nMyItemAmount = Task<PlayerTask>.Instance.Inventory.GetItemCount(nItemID);
            if (nItemAmount > nMyItemAmount)
            {
                m_arrMaterialItemLabel[nNum].color = Color.red;
            }
            else
            {
                m_arrMaterialItemLabel[nNum].color = Color.green;
                bEnemyMaterial = true;
                //------ server에 보낼 레시피 info 지정 -----------
                List<DnItem> v1 = Task<PlayerTask>.Instance.Inventory.GetFindItemItemID(nItemID);
                if (v1 != null && v1.Count > 0)
                {
                    m_arrCraftItemUniqueIDs.Add(v1[0].UniqueID);
                }
            }
            m_arrMaterialItemLabel[nNum].text = string.Format("{0}/{1}", nMyItemAmount, nItemAmount);
        }

        return bEnemyMaterial;
    }

    /// <summary>
    /// When the inventory is full, a message box is shown and nothing is sent. Otherwise the
    /// request carries the recipe ID and unique IDs stored by the last RefreshResultInfo call,
    /// wrapped as the single element of the packet's argument array.
    /// </summary>
    void OnCraft()
    {   
        if (Task<PlayerTask>.Instance.Inventory.IsInventoryFull)
        {
            MessageBoxUI.Show(string.Empty, Singleton<UIStringMng>.Instance.GetString(5653));
            return;
        }
        DnReqMakeUpItem reqCraft = new DnReqMakeUpItem();
        reqCraft.m_nTableID = m_nCraftrecipeTableID;
        reqCraft.m_nItemUniqueIDs = m_arrCraftItemUniqueIDs.ToArray();
        Singleton<PmNetworkManager>.Instance.SendWebPacketItem(DnProtocol.eSubCommand_Item.CRAFT_MAKE_UP_ITEM, new object[] { reqCraft });
    }
    
    /// <summary>
    /// Destroys the previous rows, then adds one row per "craftrecipe" entry whose _CategoryID
    /// equals the current category ID. nTabNum counts only rows actually added, so the first recipe
    /// that passes the class filter is always number 1 and is the one AddResultTab activates.
    /// </summary>
    public void RefreshResultlist()
    {
        DnGUITools.ClearChildren(m_ResultItemGrid.gameObject);
        m_ResultList.Clear();

        int nTabNum = 1;
        List<ITableHeader> v = Singleton<DnTableMng>.Instance.Value2ItemList<int>("craftrecipe", "_CategoryID", (int)m_nCurCategoryID, false, false);
        if (v != null)
        {
            for(int i = 0; i < v.Count; ++i)
            {
                // A recipe is kept when its _Class lists the current class or when class type 0,
                // the default popup entry, is selected.
                if( CheckClassType((THcraftrecipe)v[i]) == false && (int)m_eClassType != 0)
                    continue;    

                AddResultTab((THcraftrecipe)v[i], nTabNum);
                nTabNum++;
            }    
        }

        ///-- 결과 아이템 아래로 순령대로 보여주기 ----
        for (int i = 0; i < m_ResultList.Count; ++i)
        {
            if (m_ResultList[i])
            {
                m_ResultList[i].gameObject.SetActive(true);
            }
        }

        m_ResultItemGrid.Reposition();
        m_ResultItemDragPanel.ResetPosition();
    }

    /// <summary>
    /// Shows a wait box while both tab rows are destroyed and rebuilt, then refreshes the result
    /// list. Pass false to keep the main tab panel's scroll position, for example when only the
    /// main tab selection changed.
    /// </summary>
    public void RefreshList( bool bMainTabReposition = true )
    {
        m_nTabCount = 1;
        WebPacketWaitBox.Instance.SetImgDisable();
        WebPacketWaitBox.Instance._Show(true);

        DnGUITools.ClearChildren(m_MainTabGrid.gameObject);
        DnGUITools.ClearChildren(m_SubTabGrid.gameObject);
        m_MainTabList.Clear();
        m_SubTabList.Clear();

        //--- 대탭 설정 -------
        if (m_nCraftcategoryTable == null)
        {
            m_nCraftcategoryTable = Singleton<DnTableMng>.Instance.GetTable("craftcategory");
        }
        if (m_nCraftcategoryTable == null)
            return;

        THcraftcategory craftcategoryInfo = null;
        // Category rows are read by item IDs 1 to GetItemCount. AddMainTab keeps only the first
        // row of each main category in ascending order: rows with main categories 1, 1, 2, 2, 3
        // produce tabs from rows 1, 3 and 5.
        for (int i = 1; i <= m_nCraftcategoryTable.GetItemCount(); ++i)
        {
            craftcategoryInfo = m_nCraftcategoryTable.GetItem<THcraftcategory>(i);
            AddMainTab(craftcategoryInfo);
        }

        //--- 소탭 ----------
        List<ITableHeader> list = Singleton<DnTableMng>.Instance.Value2ItemList<int>("craftcategory", "_MainCategory", (int)m_CurMainCategoryType);
        for( int i = 0; i < list.Count; ++i )
        {
            AddSubTab((THcraftcategory)list[i]);
        }
        
        //--- 탭 아래로 순령대로 보여주기 ------
        for (int i = 0; i < m_MainTabList.Count; ++i)
        {
            if (m_MainTabList[i])
            {
                m_MainTabList[i].gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < m_SubTabList.Count; ++i)
        {
            if (m_SubTabList[i])
            {
                m_SubTabList[i].gameObject.SetActive(true);
            }
        }

        // Grids are repositioned only after every tab is active so the layout includes all of
        // them.
        m_MainTabGrid.Reposition();

        if (bMainTabReposition)
            m_MainTabDragPanel.ResetPosition();

        m_SubTabGrid.Reposition();
        m_SubTabDragPanel.ResetPosition();

        RefreshResultlist();
        WebPacketWaitBox.Instance._Show(false);
    }

    /// <summary>
    /// Rejects a row unless its _MainCategory equals m_nTabCount, and the counter advances only
    /// after an accepted row, so a gap in main category numbers stops any later main tabs from
    /// being added. The tab for the current main category is checked and its name string is shown
    /// in the main tab label.
    /// </summary>
    private void AddMainTab(THcraftcategory tabInfo)
    {
        if (tabInfo._MainCategory != m_nTabCount) return;

        GameObject item = DnGUITools.AddChildItem(m_MainTabGrid.gameObject, m_MainTabItemObj);
        if (item)
        {
            CraftMainTabItem tab = SundriesFunc.GetComponent<CraftMainTabItem>(item);
            tab.name += tabInfo._MainCategory;
            if (tab)
            {
                if (m_MainTabList.Contains(tab) == false)
                {
                    m_MainTabList.Add(tab);
                }
                tab.InitTap( tabInfo );

                UICheckbox tabCheckBox = tab.GetComponent<UICheckbox>();
                if (tabCheckBox)
                {
                    tabCheckBox.radioButtonRoot = m_MainTabGrid.transform;
                    if ((int)m_CurMainCategoryType == tabInfo._MainCategory)
                    {
                        tabCheckBox.isChecked = true;

                        if (m_MainTabLabel)
                        {
                            m_MainTabLabel.text = Singleton<UIStringMng>.Instance.GetString(tabInfo._MainName);
                        }
                    }
                    else
                        tabCheckBox.isChecked = false;
                }
                // Kept inactive until RefreshList activates all tabs together.
                tab.gameObject.SetActive(false);
            }
        }
        m_nTabCount++;
    }

    /// <summary>
    /// Adds one sub tab per row without the counter check used for main tabs; the row matching the
    /// current sub category is checked and activated.
    /// </summary>
    private void AddSubTab(THcraftcategory tabInfo)
    {
        GameObject item = DnGUITools.AddChildItem(m_SubTabGrid.gameObject, m_SubTabItemObj);
        if (item)
        {
            CraftSubTabItem tab = SundriesFunc.GetComponent<CraftSubTabItem>(item);
            tab.name += tabInfo._SubCategory;
            if (tab)
            {
                if (m_SubTabList.Contains(tab) == false)
                {
                    m_SubTabList.Add(tab);
                }
                tab.InitTab(tabInfo);

                UICheckbox tabCheckBox = tab.GetComponent<UICheckbox>();
                if (tabCheckBox)
                {
                    tabCheckBox.radioButtonRoot = m_SubTabGrid.transform;
                    if (m_nCurSubCategoryType == tabInfo._SubCategory)
                    {
                        tabCheckBox.isChecked = true;
                        tab.OnActivate( true );
                    }
                    else
                        tabCheckBox.isChecked = false;
                }
                tab.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// nNum is appended to the object name and decides selection: only number 1 is activated and
    /// checked, so with the default of 0 a row is never selected.
    /// </summary>
    private void AddResultTab(THcraftrecipe tabInfo, int nNum = 0 )
    {
        GameObject item = DnGUITools.AddChildItem(m_ResultItemGrid.gameObject, m_ResultItemObj);
        if (item)
        {
            CraftResultTabItem tab = SundriesFunc.GetComponent<CraftResultTabItem>(item);
            tab.name += nNum;
            if (tab)
            {
                if (m_ResultList.Contains(tab) == false)
                {
                    m_ResultList.Add(tab);
                }
                tab.InitTab(tabInfo);

                UICheckbox tabCheckBox = tab.GetComponent<UICheckbox>();
                if (tabCheckBox)
                {
                    tabCheckBox.radioButtonRoot = m_ResultItemGrid.transform;
                    if (nNum == 1)
                    {
                        tab.OnActivateTab(true);
                        tabCheckBox.isChecked = true;
                    }
                    else
                        tabCheckBox.isChecked = false;
                }
                tab.gameObject.SetActive(false);
            }
        }
    }
}
