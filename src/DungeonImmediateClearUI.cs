/*
 * Shows a list of items in a scrollable grid, one ItemUI row per item. The Instance property asks
 * UIMng to load the object inactive when no instance exists yet. Awake records the instance, finds
 * the drag panel and grid, and loads the row template once. Open rebuilds the rows from the given
 * list. OnOpenPost closes this popup and opens PostUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonImmediateClearUI : MonoBehaviour
{
    //------------------------ 사용 시 체크 (_IS_INSTANCED가 false이면 호출 불가)
    public static string _MY_NAME = "DungeonImmediateClearUI";       //오브젝트 파일명 동일                     
    //----------------------

    public static bool _IS_INSTANCED
    {
        get { return m_Instance != null; }
    }
    public static DungeonImmediateClearUI Instance
    {
        get
        {
            // Returns whatever Awake stored, so the result stays null if UIMng is missing or the
            // loaded object has not run Awake yet.
            if (m_Instance == null)
            {
                if (Singleton<UIMng>.Instance != null)
                    Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);      //액티브로 생성하고 싶은면 LoadAnyUI사용
            }

            return m_Instance;
        }
    }

    static DungeonImmediateClearUI m_Instance = null;

    UIGrid mGrid;               // Item List
    UIDraggablePanel mDragPanel;               // Item List
    GameObject mResultItemLoaded;

    void Awake()
    {
        m_Instance = this;

        mDragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject);
        mGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "Grid");

        // The loaded template is kept and copied for every row that Open adds.
        mResultItemLoaded = SundriesFunc.RefreshGridPanel(mGrid, "UI/ItemUI");
    }
    //--------------------------------------------------------------------------------------------
    public void Open(DnItem kItem)
    {
        // Wraps the single item in a one-element list so both overloads share the same
        // row-building path.
        List<DnItem> listItem = new List<DnItem>();
        listItem.Add(kItem);
        Open(listItem);
    }
    public void Open(List<DnItem> itemList)
    {
        DnGUITools.SetActive(gameObject, true);

        // Called with only the grid here, to refresh the grid panel before the new rows are added.
        SundriesFunc.RefreshGridPanel(mGrid);

        foreach (var item in itemList)
        {
            GameObject pickUpItem = NGUITools.AddChild(mGrid.gameObject, mResultItemLoaded);
            // Each row forwards its drags to the panel above the grid, so dragging a row scrolls
            // the list.
            pickUpItem.GetComponent<UIDragPanelContents>().draggablePanel = mGrid.transform.parent.GetComponent<UIDraggablePanel>();
            // NGUITools.AddChild resets the child's scale to one, so the template's scale is
            // copied back.
            pickUpItem.transform.localScale = mResultItemLoaded.transform.localScale;
            ItemUI itemUI = SundriesFunc.GetComponentInChildren<ItemUI>(pickUpItem.gameObject);
            itemUI.SetItem(item, true);
        }

        // Reposition lays out the new rows first, then ResetPosition scrolls back to the start of
        // the rebuilt list.
        mGrid.Reposition();
        mDragPanel.ResetPosition();
    }

    //--------------------------------------------------------------------------------------------
    public void OnClose()
    {
        DnGUITools.SetActive(gameObject, false);
    }

    void OnOpenPost()
    {
        OnClose();

        PostUI kInstance = MonoSingleton<UIManager>.instance.OpenUI(UIList.PostUI) as PostUI;
        if (kInstance)
            kInstance.Open();
    }
}
