/*
 * Shows a popup listing the items from a craft or break-up. Awake registers the singleton, finds
 * the grid, scroll panel, labels and post button, and keeps the ItemUI prefab returned by
 * RefreshGridPanel as the entry template. Open activates the popup, sets title, info text and post
 * button by result type, refreshes the grid, adds one ItemUI entry per item, lays the grid out and
 * scrolls back to the start. OnOpenPost closes the popup and opens the character info window on
 * its All category.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftResultUI : MonoBehaviour
{
    private static CraftResultUI m_Instance;
    private UIGrid m_Grid;
    private UIDraggablePanel m_DragPanel;
    private GameObject m_ResultItemLoaded;

    private UILabel m_Result_Info_Label;
    private UILabel m_Result_Title_Label;

    private GameObject m_OpenPostButton;

    public static string _MY_NAME = "CraftResultUI";
    public static bool _IS_INSTANCED
    {
        get { return m_Instance != null; }
    }
    public static CraftResultUI Instance
    {
        get
        {
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;

        m_DragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(this.gameObject);
        m_Grid = SundriesFunc.GetComponentInChildren<UIGrid>(this.gameObject, "Grid");
        // The returned object is the template cloned for each result entry in Open.
        m_ResultItemLoaded = SundriesFunc.RefreshGridPanel(m_Grid, "UI/ItemUI", true);

        m_Result_Title_Label = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ResultUI_Title_Label");
        m_Result_Info_Label = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ResultUI_Info_Label");

        m_OpenPostButton = SundriesFunc.FindChildObject(this.gameObject, "OpenPostButton"); 
    }    

    public void Open(DnItemNet kItem, eCRAFTRESULT_TYPE type)
    {
        List<DnItemNet> list = new List<DnItemNet>();
        // Wraps a single item in a one-element array so both overloads share the same listing
        // code.
        list.Add(kItem);
        Open(list.ToArray(), type);
    }

    public void Open(DnItemNet[] itemList, eCRAFTRESULT_TYPE type)
    {
        DnGUITools.SetActive(this.gameObject, true);

        SetInfoLabel(type);
        // Called with only the grid before new entries are added.
        SundriesFunc.RefreshGridPanel(m_Grid);

        GameObject obj = null;

        ItemUI item;
        // An empty array adds no entries; the grid is still repositioned and the panel reset.
        for (int i = 0; i < itemList.Length; ++i)
        {
            obj = NGUITools.AddChild(m_Grid.gameObject, m_ResultItemLoaded);
            // Points each entry's drag handler at the panel on the grid's parent, so dragging an
            // entry scrolls the list.
            obj.GetComponent<UIDragPanelContents>().draggablePanel = m_Grid.transform.parent.GetComponent<UIDraggablePanel>();
            // NGUITools.AddChild sets the new child's local scale to one, so the template's scale
            // is copied back.
            obj.transform.localScale = m_ResultItemLoaded.transform.localScale;

            item = SundriesFunc.GetComponentInChildren<ItemUI>(obj.gameObject);
            item.SetItem(DnItem.Create(itemList[i]));
        }

        // Reposition runs once, after all entries exist, to lay them out; ResetPosition then
        // scrolls back to the start.
        m_Grid.Reposition();
        m_DragPanel.ResetPosition();
    }

    private void SetInfoLabel(eCRAFTRESULT_TYPE type)
    {
        if (m_OpenPostButton)
        {
            // The post button is shown first because the popup is reused; only the FAIL case hides
            // it again.
            m_OpenPostButton.gameObject.SetActive(true);
        }

        //COLOR사용
        switch (type)
        {
            case eCRAFTRESULT_TYPE.DEFAULT_RESULT:  //일반
                if (m_Result_Title_Label)
                {
                    // The bracketed hex prefix is an NGUI color tag that tints the title; "!" is
                    // appended in every case but BREAKUP.
                    m_Result_Title_Label.text = string.Format("[52f403]" + Singleton<UIStringMng>.Instance.GetString(3027) + "!");
                }
                if (m_Result_Info_Label)
                {
                    m_Result_Info_Label.text = Singleton<UIStringMng>.Instance.GetString(11507);
                }
                break;
            case eCRAFTRESULT_TYPE.SPECIAL_RESULT: //고급
                if (m_Result_Title_Label)
                {
                    m_Result_Title_Label.text = string.Format("[f8f508]" + Singleton<UIStringMng>.Instance.GetString(11503) + "!");
                }
                if (m_Result_Info_Label)
                {
                    m_Result_Info_Label.text = Singleton<UIStringMng>.Instance.GetString(11507);
                }
                break;
            // FAIL has its own info string and hides the post button.
            case eCRAFTRESULT_TYPE.FAIL: //실패
                if (m_Result_Title_Label)
                {
                    m_Result_Title_Label.text = string.Format("[ed2207]" + Singleton<UIStringMng>.Instance.GetString(11503) + "!");
                }
                if (m_Result_Info_Label)
                {
                    m_Result_Info_Label.text = Singleton<UIStringMng>.Instance.GetString(11504);
                }
                if (m_OpenPostButton)
                {
                    m_OpenPostButton.gameObject.SetActive(false);
                }
                break;
            case eCRAFTRESULT_TYPE.BREAKUP: //분해
                if (m_Result_Title_Label)
                {
                    m_Result_Title_Label.text = string.Format("[52f403]" + Singleton<UIStringMng>.Instance.GetString(11505));
                }
                if (m_Result_Info_Label)
                {
                    m_Result_Info_Label.text = Singleton<UIStringMng>.Instance.GetString(11507);
                }
                break;
        }
    }

    public void OnClose()
    {
        DnGUITools.SetActive(this.gameObject, false);
    }

    void OnOpenPost()
    {
        // The popup is closed before the character info window opens.
        OnClose();
        CharInfoUI.Instance.OpenWithCategory(CharInfoUI.CATEGORY_TYPE.CATEGORY_TYPE_All);
    }
}
