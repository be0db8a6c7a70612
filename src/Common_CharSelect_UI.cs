/*
 * Row of character icons used as a selector. LoadDragItem destroys the old icons and builds one
 * Char_Select_DragItem for each created character that has an actor in the scene. SelectChracter
 * moves the selection marker and reports the actor through CharSelectCB.
 * DisableUnselectedCharacter blocks further selection and fades every icon but the current one,
 * and RefrashDisp redraws each icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class Common_CharSelect_UI : LoadSlot
{

    public Callback<DnActor> CharSelectCB;

    /// <summary>
    /// Dragging is enabled only when more than this many characters exist, e.g. 6 characters enable
    /// it and 5 do not.
    /// </summary>
    private const int DRAG_ENABLE_CNT = 5;
    private List<Char_Select_DragItem> dragList = new List<Char_Select_DragItem>();

    private Char_Select_DragItem selectedItem = null;

    /// <summary>
    /// Set by DisableUnselectedCharacter; no method here clears it, so selection stays blocked for
    /// this component's lifetime.
    /// </summary>
    private bool bDisableCharacterSelect = false;

    void Awake()
    {            
        BaseSetting();
    }

    public void LoadDragItem()
    {
        DestroyDragList();

        // The template is activated so clones come out active, then deactivated at the end so the
        // template itself stays hidden.
        slotPref.SetActive(true);
        GameObject newChrObj = null;

        int totalItemNum = Task<PlayerTask>.Instance.CreateCharacterCount - 1;

        //캐릭터 리스트
        for(int i = 0; i < Task<PlayerTask>.Instance.CreateCharacterCount; i++)
        {
            // Indexes listCharacters up to CreateCharacterCount, so the list must hold at least
            // that many entries.
            DnActor actor = CSmartList<DnActor>.FindFromUniqueID(Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique);
            if(actor != null)
            {
                newChrObj = AddSlot();
            	Char_Select_DragItem item = newChrObj.GetComponent<Char_Select_DragItem>();

                if (DnMainFrame.sceneType == DnMainFrame.SceneType.Island)
                {
                    if (actor.GetComponentInChildren<CharacterController>())
                    {
                        actor.GetComponentInChildren<CharacterController>().enabled = false;
                    }
                	if(ControllerHelper.Instance != null && ControllerHelper.Instance.MoveController.gameObject.activeSelf == true)
                	{
                        ControllerHelper.Instance.EnableController(false);
                	}
                }
                
                // Named by list position plus 1, so skipped characters leave gaps such as "1" and
                // "3".
                newChrObj.gameObject.name = (i + 1).ToString();
                // Init may call SelectChracter for the current actor, so CharSelectCB can fire
                // while the list is loading.
                item.Init(this, actor);
                dragList.Add(item);                    
            }

        }
        if(Task<PlayerTask>.Instance.CreateCharacterCount > DRAG_ENABLE_CNT)
        {
            dragPanal.enabled = true;
        }
        else
        {
            dragPanal.enabled = false;
        }
        slotPref.SetActive(false);
        grid.Reposition();
    }

    public void SelectChracter(Char_Select_DragItem item)
    {
        if(bDisableCharacterSelect == true)
        {
            Debug.Log("Common_CharSelect_UI's SelectChracter is disabled.");
            return;
        }

        // Choosing the same item again still fires CharSelectCB.
        if(selectedItem != null && selectedItem != item)
        {
        	selectedItem.SetSelect(false);
        }
        selectedItem = item;

        selectedItem.SetSelect(true);

        if(CharSelectCB != null)
        {
            CharSelectCB(selectedItem.actor);
        }
    }

    public void RefrashDisp()
    {
        for(int i = 0; i < dragList.Count; i++)
        {
            dragList[i].Disp();
        }
    }

    public void DestroyDragList()
    {
        int count = dragList.Count;
        if(count == 0)
        {
            return;
        }
        
        for(int i = 0; i < count; i++)
        {
            // DestroyImmediate removes the objects at once rather than at the end of the frame.
            DestroyImmediate(dragList[i].gameObject);
        }

        dragList.Clear();
    }

    public void DisableUnselectedCharacter()
    {
        bDisableCharacterSelect = true;

        for(int i = 0; i < dragList.Count; i++)
        {
            // 지금 선택된 캐릭터면 스킵한다
            if(dragList[i].actor.UniqueID == DnActor.s_CurSeletActor.UniqueID)
            {
                continue;
            }
            
            // Only the class icon fades, to alpha 0.1; clicks still reach SelectChracter, which
            // now returns early.
            dragList[i].SetSpriteAlpha(0.1f);
        }
    }
}
