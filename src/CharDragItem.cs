/*
 * One row of a character list. Set fills the class icon, level, nickname and battle power from a
 * DnActor. SetClassRecommandInfo lights exactly one of three recommendation markers, and
 * SetSelectIcon toggles the selection marker. A click passes this row to selectCB, which the
 * owning list supplies.
 */
using UnityEngine;

public class CharDragItem : MonoBehaviour
{
    public UISprite     sprCharIcon       = null;
    public UILabel      lblLv             = null;
    public UILabel      lblCharNickName   = null;
    public UILabel      lblPower          = null;
    public GameObject   selectObj         = null;

    public UISprite     sprDefault        = null;
    public UISprite     sprUpArrow        = null;
    public UISprite     sprDownArrow      = null;

    /// <summary>
    /// The actor last given to Set; callers read its UniqueID after a selection.
    /// </summary>
    public DnActor      actor { private set; get; }

    public Callback<CharDragItem>   selectCB = null;

    void Awake()
    {
        sprDefault.enabled   = false;
        sprUpArrow.enabled   = false;
        sprDownArrow.enabled = false;

        SetSelectIcon(false);
    }

    public void Set(DnActor getActor)
    {
        actor = getActor;

        sprCharIcon.spriteName = DnGameAttribute.GetClassIconSpriteName((DnActorState.ActorType)actor.State.ClassID);
        lblLv.text             = actor.State.Level.ToString();
        // The format "#,0" adds group separators and drops decimals, e.g. 1234567 shows as
        // 1,234,567 under an English culture.
        lblPower.text          = string.Format("{0:#,0}", actor.BattlePoint);
        lblCharNickName.text   = actor.CharNickName;

        // Set clears any earlier recommendation, so SetClassRecommandInfo must be called after it.
        sprDefault.enabled          = false;
        sprUpArrow.enabled          = false;
        sprDownArrow.enabled        = false;
    }

    /// <summary>
    /// A value other than the three handled ones leaves the markers as they were.
    /// </summary>
    public void SetClassRecommandInfo(EnterDungeonStageInfoUIRE.eCLASSTYPE_RECOMMAND recommand)
    {
        if (EnterDungeonStageInfoUIRE.eCLASSTYPE_RECOMMAND.RECOMMAND == recommand)
        {
            sprDefault.enabled = false;
            sprUpArrow.enabled = true;
            sprDownArrow.enabled = false;
        }
        else if (EnterDungeonStageInfoUIRE.eCLASSTYPE_RECOMMAND.NOT_RECOMMAND == recommand)
        {
            sprDefault.enabled = false;
            sprUpArrow.enabled = false;
            sprDownArrow.enabled = true;
        }
        else if (EnterDungeonStageInfoUIRE.eCLASSTYPE_RECOMMAND.NONE == recommand)
        {
            sprDefault.enabled = true;
            sprUpArrow.enabled = false;
            sprDownArrow.enabled = false;
        }
    }

    public void OnClick()
    {
        if(selectCB != null)
        {
            selectCB(this);
        }
    }

    public void SetSelectIcon(bool isSelect)
    {
        selectObj.SetActive(isSelect);
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
