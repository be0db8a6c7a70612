/*
 * Popup that lists sweep results. Each AddListItem call clones a result-row prefab into a grid.
 * DisplayItemList then walks the rows in order, scrolling to each one and waiting for its item
 * reveal before moving on. The static Instance is set in Awake and is loaded lazily through
 * UIManager by name. Closing destroys every row, and OnClose also issues a craft-item request
 * before the base close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SweepPopupUI : GeneralUI
{
    public static bool _IS_INSTANCED
    {
        get { return m_Instance != null; }
    }

    private static SweepPopupUI m_Instance = null;
    public static string _MY_NAME = "SweepPopupUI";

    public static SweepPopupUI Instance
    {
        get
        {
            // m_Instance is assigned only in Awake, so this returns non-null only once the loaded
            // popup has woken. Without a UIManager it stays null.
            if (m_Instance == null && MonoSingleton<UIManager>.instance != null)
                MonoSingleton<UIManager>.instance.Load(_MY_NAME);

            return m_Instance;
        }
    }

    public UIDraggablePanel m_pnlSweepItemDragPanel;
    public UIGridCustom m_grdSweepItemGrid;

    private GameObject m_objSweepItem;
    private List<GameObject> m_lstSweepItemList = new List<GameObject>();

    protected override void Awake()
    {
        m_Instance = this;
        // The row prefab is loaded once per popup and cloned once per result.
        m_objSweepItem = Singleton<EtResMng>.Instance.Load<GameObject>("UI/NewUI/SweepResultItem", true);
        m_grdSweepItemGrid.OnSortEndNotify = UpdateSortedItemList;
        base.Awake();
    }

    public void AddListItem(int nAddExp, int nAddGold, int nEventAddGold, DnItem kItem)
    {
        List<DnItem> kItemList = new List<DnItem>();
        kItemList.Add(kItem);
        AddListItem(nAddExp, nAddGold, nEventAddGold, kItemList);
    }

    public void AddListItem(int nAddExp, int nAddGold, int nEventAddGold, List<DnItem> itemList)
    {
        // The template is deactivated before cloning and only the clone is activated, so the
        // loaded template itself stays inactive.
        SundriesFunc.SetActivate(m_objSweepItem, false);

        GameObject newObj = SundriesFunc.Instantiate(m_objSweepItem);
        SundriesFunc.SetActivate(newObj, true);

        m_lstSweepItemList.Add(newObj);
        // Rows are numbered from 1 by list count: the first is named SweepResultItem_1 and
        // receives index 1 in SetInfo.
        newObj.name = string.Format("SweepResultItem_{0}", m_lstSweepItemList.Count);
        newObj.transform.parent = m_grdSweepItemGrid.gameObject.transform;
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;

        SweepResultItem newItem = SundriesFunc.GetComponent<SweepResultItem>(newObj);
        if (newItem != null)
        {
            newItem.SetInfo(m_lstSweepItemList.Count, nAddExp, nAddGold, nEventAddGold);
            newItem.AddItem(itemList);
        }

        // Flags the grid to reposition on its next update and resets the drag panel's position so
        // the new row fits the layout.
        m_grdSweepItemGrid.repositionNow = true;
        m_pnlSweepItemDragPanel.ResetPosition();
    }

    public void DisplayItemList()
    {
        StartCoroutine(DisplayItem());
    }

    IEnumerator DisplayItem()
    {
        // Waits until the end of the frame so the grid has repositioned the rows before they are
        // focused.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < m_lstSweepItemList.Count; ++i)
        {
            m_grdSweepItemGrid.FocusChildContents(m_lstSweepItemList[i].transform);
            // Each row takes 0.2 s plus whatever ShowItems returns. A row of 3 items therefore
            // takes 0.2 + 0.6 = 0.8 s before the next row is focused.
            yield return new WaitForSeconds(0.2f);

            float delayTime = 0f;
            SweepResultItem newItem = SundriesFunc.GetComponent<SweepResultItem>(m_lstSweepItemList[i]);
            if (newItem != null)
            {
                delayTime = newItem.ShowItems();
            }

            yield return new WaitForSeconds(delayTime);
        }
    }

    public void UpdateSortedItemList(List<Transform> SortedItemList)
    {

    }

    void SweepItemDragListClear()
    {
        if (m_lstSweepItemList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < m_lstSweepItemList.Count; i++)
            DestroyImmediate(m_lstSweepItemList[i]);

        m_lstSweepItemList.Clear();
    }

    protected override void Close()
    {
        SweepItemDragListClear();
        base.Close();
    }

    void OnClickClose()
    {
        OnClose();
    }

    public override void OnClose()
    {
        // The craft-item request is sent before the base close runs.
        Task<ItemTask>.Instance.ReqIsCraftItem();
        base.OnClose();
    }

    protected override IEnumerator co_Ani(AniEvent ani)
    {
        GameObject objMain = SundriesFunc.FindChildObject(gameObject, "Main");
        if (objMain != null)
        {
            // Points the cached transform at the Main child for the scale animation, then restores
            // it to the root before EndAni.
            cashedTrans = objMain.transform;
        }

        yield return StartCoroutine(co_ScaleAni(ani));

        if (objMain != null)
        {
            cashedTrans = gameObject.transform;
        }

        EndAni(ani);
    }
}
