/*
 * Builds the rows of the character select popup from the player's character list using the
 * LoadSlot base. Every created row, hidden or not, is kept in dragList so Clear can destroy it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharSelectPopUI_LoadSlot : LoadSlot
{
    private List<GameObject> dragList = null;

    private void Awake()
    {
        dragList = new List<GameObject>();

        // The row prefab has to be set before BaseSetting runs.
        slotPref = Singleton<EtResMng>.Instance.Load<GameObject>("UI/NewUI/Common/CharDragItem");
        BaseSetting();
    }

    public void Load(Callback<CharDragItem> seletSlot)
    {
        Clear();

        DnActor actor = null;
        CharDragItem item = null;

        int useCnt = 0;

        //캐릭터 리스트
        for(int i = 0; i < Task<PlayerTask>.Instance.charList.Count; i++)
        {
            // IDs with no matching actor are skipped and get no row.
            actor = CSmartList<DnActor>.FindFromUniqueID(Task<PlayerTask>.Instance.charList[i]);
            if(actor == null)
            {
                continue;
            }
            
            item = AddSlot().GetComponent<CharDragItem>();

            item.Set(actor);
            item.selectCB = seletSlot;
            
            // Characters already counted as members by AltarOfDragonTask get a hidden row; it is
            // still added to dragList so Clear removes it, but it is not counted in useCnt.
            if(Task<AltarOfDragonTask>.Instance.IsMember(actor.UniqueID))
            {
                item.SetActive(false);
            }
            else
            {
                item.SetActive(true);
                ++useCnt;
            }

            dragList.Add(item.gameObject);
        }

        // The flag is true only when more than three rows are visible, e.g. five characters with
        // two members give 3, so false.
        ResetPosition(useCnt > 3);
    }

    public void Clear()
    {
        for(int i = 0; i < dragList.Count; i++)
        {
            DestroyImmediate(dragList[i]);
        }   

        dragList.Clear();
    }
}
