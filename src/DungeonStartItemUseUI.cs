/*
 * A timed popup that lists the player's plant items and sends a request to use the chosen one.
 * OpenUI starts the countdown, rebuilds the list and preselects the first slot. Update runs the
 * countdown, drives the time slider and closes the popup when time runs out. Each slot gets this
 * object as its eventReceiver, and the selection it reports is shown in the info labels. Every
 * close path runs CloseUI, which hides the popup and then calls onCloseUI.
 */
using UnityEngine;
using System.Linq;

public class DungeonStartItemUseUI : MonoBehaviour
{
    public static DungeonStartItemUseUI Instance = null;


    public delegate void OnCloseUI();

    void Awake()
    {
        Instance = this;

        mGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIGrid");

        timeSlider = SundriesFunc.GetComponentInChildren<UISlider>(gameObject, "TimeProgress");

        emptyDesc = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "EmptyDescription");

        labelItemName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "item_Name");
        labelItemDescription = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "item_text");
        iconUp = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "icon_up");
        btnUse = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "button");

        // The arrow starts out pointing at no slot until OnSelectItem gives it one.
        iconUp.gameObject.SetActiveRecursively(true);
        iconUp.GetComponent<DungeonStartItemUseArrow>().currentItem = null;
    }

    void Start()
    {

    }

    public void OpenUI(float showDelta = 10.0f)
    {
        gameObject.SetActiveRecursively(true);
        // Both timers start from showDelta, which defaults to ten seconds, and the ratio between
        // them drives the slider.
        autoCloseDelta = maxShowDelta = showDelta;

        selectItem = null;
        RefreshList();

        // If the list has at least one slot, the first one is selected. Otherwise the info area is
        // cleared and the use button is hidden.
        if (0 < mGrid.transform.childCount)
        {
            Transform child = mGrid.transform.GetChild(0);
            if (null != child)
                OnSelectItem(SundriesFunc.GetComponent<DungeonStartItemUseItem>(child.gameObject));
        }
        else
            RefreshItemInfo(null);
    }

    public void CloseUI()
    {
        gameObject.SetActiveRecursively(false);

        // Runs for every way of closing: a timeout, OnClose, or after a use request.
        if (null != onCloseUI)
            onCloseUI();
    }
    float autoCloseDelta = 0.0f;
    float maxShowDelta = 0.0f;
    void Update()
    {
        autoCloseDelta -= Time.deltaTime;

        if (autoCloseDelta <= 0.0f)
        {
            CloseUI();
        }

        // The slider shows the share of time left. For example, with a ten-second window and four
        // seconds gone, autoCloseDelta is 6 and the slider is 0.6.
        timeSlider.sliderValue = 1.0f / maxShowDelta * autoCloseDelta;
    }

    void RefreshList()
    {

        //Scrollview 위치초기화
        DnGUITools.ClearChildren(mGrid.gameObject);

        GameObject resultItemLoaded = SundriesFunc.RefreshGridPanel(mGrid, "UI/DungeonStartItemUseItem");

        PlayerTask playerTask = Singleton<TaskManager>.Instance.GetTask<PlayerTask>();


        // Returning here comes after the grid is cleared but before emptySlot is reset, so the
        // empty notice keeps its last state.
        if (null == playerTask) return;

        int amount = 0;

        emptySlot = true;

        // Plant items are grouped by class ID, so several stacks of the same class appear as one
        // slot.
        var groupList = playerTask.Inventory.GetList().FindAll((kItem) => DnItem.ItemType._Plant == kItem.m_ItemType).GroupBy((kItem) => kItem.m_nClassID, (kItem) => kItem);
        foreach (var kGroup in groupList)
        {
            GameObject go = DnGUITools.AddChildItem(mGrid.gameObject, resultItemLoaded);

            if (go == null)
                continue;

            DungeonStartItemUseItem itemSlotUI = SundriesFunc.GetComponent<DungeonStartItemUseItem>(go);

            if (itemSlotUI == null)
                continue;

            amount = 0;

            // Adds up the counts in a group. For example, stacks of 3 and 2 give a slot showing 5.
            foreach (var kItem in kGroup)
            {
                amount += kItem.m_nCount;
            }
            // The group's first item stands for the whole slot, and it becomes selectItem when the
            // slot is chosen.
            itemSlotUI.SetItem(kGroup.First(), amount);

            itemSlotUI.eventReceiver = gameObject;

            Vector3 pos = go.transform.localPosition;
            pos.z = mGrid.transform.localPosition.z;
            go.transform.localPosition = pos;

            emptySlot = false;
        }

        mGrid.Reposition();

        // The empty notice is shown only when the loop added no slot.
        emptyDesc.gameObject.SetActiveRecursively(emptySlot);
    }

    void OnClose()
    {
        CloseUI();
    }

    void OnSelectItem(DungeonStartItemUseItem item)
    {
        // A null slot is ignored, so the current selection stays unchanged.
        if (null == item)
            return;

        selectItem = item.item;
        iconUp.GetComponent<DungeonStartItemUseArrow>().currentItem = item;
        RefreshItemInfo(item);
    }

    // The use button: the chosen item is used up for the run, and the run goes on.
    void OnUseItem()
    {
        if (null == selectItem)
            return;

        DnReqItemDungeonUseItem kRequest = new DnReqItemDungeonUseItem();
        kRequest.m_nUseItemID = selectItem.m_nClassID;
        // The request carries only the class ID, not the UniqueID of any stack, and the popup
        // closes right after sending it.
        Singleton<PmNetworkManager>.Instance.SendWebPacketItem(DnProtocol.eSubCommand_Item.DUNGEON_USE_ITEM, kRequest);
        CloseUI();
    }

    void RefreshItemInfo(DungeonStartItemUseItem item)
    {
        // With no item, the labels are blanked and the arrow and use button are hidden.
        if (null == item)
        {
            labelItemName.text = string.Empty;
            labelItemDescription.text = string.Empty;
            iconUp.enabled = false;
            btnUse.gameObject.SetActiveRecursively(false);
            return;
        }

        labelItemName.text = item.item.m_szItemName;
        labelItemDescription.text = item.item.m_szItemDesc;
        iconUp.enabled = true;
        btnUse.gameObject.SetActiveRecursively(true);
    }

    UIGrid mGrid = null;
    UISlider timeSlider = null;
    UILabel emptyDesc = null;
    bool emptySlot = false;

    // ItemInfo
    UILabel labelItemName = null;
    UILabel labelItemDescription = null;
    UISprite iconUp = null;

    // Button
    UIImageButton btnUse = null;

    DnItem selectItem = null;

    public OnCloseUI onCloseUI = null;
}
