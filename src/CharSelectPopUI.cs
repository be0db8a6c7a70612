/*
 * Popup for choosing one character. Set clears state and has loadSlot build rows wired to
 * SelectItem, which moves the highlight and turns the button green. OnOk hands the chosen actor's
 * unique ID to onOkCB and closes the popup, and closing destroys the rows.
 */
using UnityEngine;

public class CharSelectPopUI : GeneralUI
{
    public ButtonUI                  buttonUI   = null;

    public CharSelectPopUI_LoadSlot  loadSlot   = null;
    
    public Callback<long> onOkCB = null;

    private CharDragItem             curSelectItem = null;

    private void Init()
    {
        // Because Set runs this, onOkCB must be assigned after Set or it is lost.
        onOkCB = null;
        curSelectItem = null;
    }

    public void Set()
    {
        Init();
        loadSlot.Load(SelectItem);
        
    }

    private void SelectItem(CharDragItem getItem)
    {
        // Reselecting the current row changes nothing.
        if(curSelectItem == getItem)
        {
            return;
        }

        if(curSelectItem != null)
        {
            curSelectItem.SetSelectIcon(false);
        }
        
        curSelectItem = getItem;
        curSelectItem.SetSelectIcon(true);

        SetButton();
    }

    public void SetButton()
    {
        if(curSelectItem != null)
        {
            buttonUI.SetImg(BTN_COLOR.GREEN);
        }
        else
        {
            buttonUI.SetImg(BTN_COLOR.GRAY);
        }
    }

    void OnOk()
    {
        // Nothing happens until a row is selected.
        if(curSelectItem == null)
        {
            return;
        }

        if(onOkCB != null)
        {
            onOkCB(curSelectItem.actor.UniqueID);
        }

        OnClose();
    }

    public override void OnClose()
    {
        loadSlot.Clear();
        base.OnClose();
    }
}
