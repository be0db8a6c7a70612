/*
 * Draws one actor in the altar picker: Awake finds the labels and view by child name, and SetSlot,
 * called by AltarCharacterSelectUI.LoadSlot after cloning, stores the State and actor and redraws.
 * The player's own actors show HP and the creation-index widgets, enemy actors show a nickname
 * from AltarOfDragonTask instead, and a dead actor swaps the select button for the death panel.
 * Selecting forwards the actor to the picker's SelectCharacter unless it is dead, and clicking the
 * character view opens a simple info window.
 */
using UnityEngine;

public class AltarFightCharacterSelectSlot : MonoBehaviour
{
    // component
    UISlider hp_Slider;
    UILabel hp_Label;
    UISprite charCreateIndexSprite;
    UILabel charCreatrIndexLabel;
    UILabel charInfoLabel;
    UILabel battlePointValueLabel;
    UILabel nickNameLabel;
    // value
    CharInfoCharacterView characterView;
    DnActor actor;
    AltarCharacterSelectUI.State state;
    // object
    GameObject selectBtn;
    GameObject dieInfo;

    void Awake()
    {
        hp_Slider = SundriesFunc.GetComponentInChildren<UISlider>(gameObject, "HPSlider", false);
        // The HP label is found under the slider, so hiding the slider for enemies also hides the
        // label.
        hp_Label = SundriesFunc.GetComponentInChildren<UILabel>(hp_Slider.gameObject, "Label", false);
        charCreateIndexSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CharCreateIndexSprite", false);
        charCreatrIndexLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharCreatrIndexLabel", false);
        charInfoLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharInfoLabel", false);
        battlePointValueLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "BattlePointValueLabel", false);
        nickNameLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "NickName", false);
        characterView = SundriesFunc.GetComponentInChildren<CharInfoCharacterView>(gameObject, "CharacterView", false);
        selectBtn = SundriesFunc.FindChildObject(gameObject, "SelectBtn");
        dieInfo = SundriesFunc.FindChildObject(gameObject, "DieInfo");
    }

    public void SetSlot(AltarCharacterSelectUI.State getState, DnActor getActor)
    {
        state = getState;
        actor = getActor;

        Disp();
    }

    void Disp()
    {
        bool isMy = (state == AltarCharacterSelectUI.State.My);

        charCreateIndexSprite.enabled = isMy;
        charCreatrIndexLabel.enabled = isMy;
        hp_Slider.gameObject.SetActive(isMy);

        charInfoLabel.text = string.Format("Lv. {0} {1}", actor.State.Level, DnGameAttribute.ActorType2String((DnActorState.ActorType)actor.State.ClassID));
        battlePointValueLabel.text = string.Format("{0:#,0}", actor.BattlePoint);

        characterView.SetActor(actor);
        characterView.LookCamera();
        // Reassigned on every Disp, replacing any earlier click handler on the view.
        characterView.OnClickCB = OpenInfo;

        switch (state)
        {
            case AltarCharacterSelectUI.State.My: MyCharacterDisp(); break;
            case AltarCharacterSelectUI.State.Enermy: EnermyCharacterDisp(); break;
        }

        // Checked after the per-State drawing, so dead actors of either side still show their
        // stats.
        bool isDie = actor.State.IsDie();

        selectBtn.SetActive(!isDie);
        dieInfo.SetActive(isDie);
    }

    void MyCharacterDisp()
    {
        nickNameLabel.enabled = false;
        // With no nickname shown, own actors centre the info label at x = 0, while enemies use x =
        // -17.
        charInfoLabel.transform.localPosition = new Vector3(0.0f, 114.0f, -1.0f);

        // Float division gives the fill fraction, e.g. 300 of 1200 HP fills a quarter of the
        // slider.
        hp_Slider.sliderValue = (float)actor.State.HP / (float)actor.State.MaxHP;
        hp_Label.text = string.Format("{0}/{1}", actor.State.HP, actor.State.MaxHP);
    }

    void EnermyCharacterDisp()
    {
        nickNameLabel.enabled = true;
        nickNameLabel.text = Task<AltarOfDragonTask>.Instance.GetEnermyNickName(actor.UniqueID);

        charInfoLabel.transform.localPosition = new Vector3(-17.0f, 114.0f, -1.0f);
    }

    void OnSelect()
    {
        // Dead actors can't be picked even when the select event reaches this slot.
        if (actor.State.IsDie())
        {
            return;
        }

        // Goes through Instance, which may ask UIMng to load the picker if none is registered.
        AltarCharacterSelectUI.Instance.SelectCharacter(actor);
    }

    void OpenInfo()
    {
        CharacterInfoSimpleUI.Instance.Open(actor);
    }
}
