/*
 * Class icon for one character inside Common_CharSelect_UI, with a selected marker and a focus
 * marker. Clicks go to the manager's SelectChracter, which calls back SetSelect to show the
 * marker.
 */
using UnityEngine;

public class Char_Select_DragItem : MonoBehaviour
{
    public UISprite  sprClass                = null;
    public UISprite  sprSelected             = null;
    public UISprite  sprFocus                = null;


    [HideInInspector]
    public DnActor           actor                = null;
    [HideInInspector]
    public bool              isSelected           = false;

    private Common_CharSelect_UI myManager = null;

    public void Init(Common_CharSelect_UI getManager, DnActor getActor)
    {
        actor = getActor;
        myManager = getManager;
        // Reset before the check below, since the manager's SelectChracter sets it back to true
        // through SetSelect.
        isSelected = false;



        // Requires DnActor.s_CurSeletActor to be set; the row of the currently selected actor
        // selects itself while the list is loading.
        if(getActor.UniqueID == DnActor.s_CurSeletActor.UniqueID)
        {
            myManager.SelectChracter(this);
        }

        Disp();
    }

    public void Disp()
    {
        sprClass.spriteName = DnGameAttribute.GetClassIconSpriteName((DnActorState.ActorType)actor.State.ClassID);

        sprSelected.enabled = isSelected; 
        // Focus is re-read from FocusManager on each Disp, so the manager's RefrashDisp updates
        // it.
        sprFocus.enabled = Singleton<FocusManager>.Instance.IsFocus(actor);
    }

    void OnClick()
    {
        myManager.SelectChracter(this);
    }

    public void SetSelect(bool isSelect)
    {
        isSelected = isSelect;
        sprSelected.enabled = isSelected;
    }

    public void SetSpriteAlpha(float alpha)
    {
        sprClass.alpha = alpha;
    }
}
