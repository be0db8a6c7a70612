/*
 * Drives one numbered slot of the altar party list. The slot is either empty, showing the entry
 * cost or a must-enter note from its THaltarcharacter table row, or filled, showing a member's
 * actor borrowed into a GUI view. Init must run after Awake because it loads the table row by
 * slotIndex and then calls Disp, which asks AltarOfDragonTask whether the slot is empty. OnSelect
 * on an empty slot asks EnterAltarOfDragonUI to open a picker for this slot; on a filled slot it
 * calls Clear, which puts the actor back, deletes the member and redraws. The nested AcotorInfo
 * moves an actor off-screen into the gui layer and remembers where to return it.
 */
using System.Collections;
using UnityEngine;

public class AltarCharacterSelectSlot : MonoBehaviour
{
    // object
    GameObject characterInfo;
    GameObject emptySlotInfo;

    GameObject costParent;

    // component
    UILabel costLabel;
    UILabel infoLabel1;
    UILabel infoLabel2;
    UILabel nameLabel;
    UILabel charCreatNumLabel;

    UILabel selectBtnLabel;

    UISprite backGround;

    // value
    THaltarcharacter thAltarCharacter;
    
    // component
    CharInfoCharacterView charInfoCharacterView;

    // value
    AcotorInfo actorInfo;

    public int slotIndex { get; private set; }
    public bool isEmptySlot { get; private set; }
    /// <summary>
    /// Zero when no actor is shown, so an empty or not yet drawn slot reports 0.
    /// </summary>
    public long uniqueID { get { return actorInfo != null ? actorInfo.actor.UniqueID : 0; } }
    /// <summary>
    /// Reads the cached table row, so it needs Init to have loaded thAltarCharacter first.
    /// </summary>
    public int cost { get { return thAltarCharacter._Gold; } }

    void Awake()
    {
        characterInfo = SundriesFunc.FindChildObject(gameObject, "CharacterInfo");
        emptySlotInfo = SundriesFunc.FindChildObject(gameObject, "EmptySlotInfo");

        // Cost sits under EmptySlotInfo rather than the root, so it hides along with the
        // empty-slot panel.
        costParent = SundriesFunc.FindChildObject(emptySlotInfo, "Cost");
        costLabel = SundriesFunc.GetComponentInChildren<UILabel>(costParent, "CostLabel", false);
        infoLabel1 = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "InfoLabel1", false);
        infoLabel2 = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "InfoLabel2", false);

        nameLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "NameLabel", false);
        charCreatNumLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharCreatNumLabel", false);

        GameObject obj = SundriesFunc.FindChildObject(gameObject, "SelectBtn");
        selectBtnLabel = SundriesFunc.GetComponentInChildren<UILabel>(obj, "Label", false);

        charInfoCharacterView = SundriesFunc.GetComponentInChildren<CharInfoCharacterView>(gameObject, "CharacterView", false);
        backGround = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "BG", false);
    }

    public void Init(int getSlotIndex)
    {
        SetSlotIndex(getSlotIndex);

        // The row is fetched once and cached; a later Init with a different index keeps the first
        // row.
        if (thAltarCharacter == null)
            thAltarCharacter = Singleton<DnTableMng>.Instance.GetItem<THaltarcharacter>(slotIndex, false);

        // With no row the slot is left undrawn, since the empty-slot view and cost both read from
        // it.
        if (thAltarCharacter == null)
        {
            Debug.Log("Not Found THaltarcharacter id = " + slotIndex);
            return;
        }

        Disp();
    }

    public void Disp()
    {
        // Emptiness is re-read from the task each time, so Disp also works as a refresh after the
        // member list changes.
        isEmptySlot = Task<AltarOfDragonTask>.Instance.IsEmptyMemberFindIndex(slotIndex);

        characterInfo.SetActive(!isEmptySlot);
        emptySlotInfo.SetActive(isEmptySlot);

        selectBtnLabel.text = isEmptySlot ? Singleton<UIStringMng>.Instance.GetString(6185) : Singleton<UIStringMng>.Instance.GetString(11156);
        backGround.spriteName = isEmptySlot ? "common_WinBase_06" : "common_WinBase_07";

        if (!isEmptySlot)
        {
            // Filled slots are drawn in a coroutine so a previously shown actor can be put back
            // and given a frame before the next is placed.
            StartCoroutine(CharacterDisp());
        }
        else
        {
            EmptySlotInfoDisp();
        }
    }

    private IEnumerator CharacterDisp()
    {
        // Restore the old actor first; replacing AcotorInfo without this would lose its saved
        // position and layer.
        if(actorInfo != null)
        {
            actorInfo.ReturnOrigin();
            actorInfo = null;

            yield return new WaitForEndOfFrame();
        }

        // memberList is read with slotIndex - 1, so slot 1 reads memberList[0]; the same slotIndex
        // also picks the actor's off-screen spot.
        actorInfo = new AcotorInfo(CSmartList<DnActor>.FindFromUniqueID(Task<AltarOfDragonTask>.Instance.memberList[slotIndex - 1]), slotIndex);

        charInfoCharacterView.SetActor(actorInfo.actor);

        nameLabel.text = actorInfo.ActorDesc;
        charCreatNumLabel.text = actorInfo.ActorIndex.ToString();
    }

    void EmptySlotInfoDisp()
    {
        // A must-enter row hides the cost and shows infoLabel2; otherwise the cost label shows the
        // row's _Gold.
        costParent.SetActive(!thAltarCharacter._MustEnterYN);
        infoLabel2.enabled = thAltarCharacter._MustEnterYN;

        if (!thAltarCharacter._MustEnterYN)
            costLabel.text = cost.ToString();
    }

    public void Clear()
    {
        // Put the actor back before deleting the member, then Disp redraws the slot as empty and
        // SetCost refreshes the entry screen's cost.
        actorInfo.ReturnOrigin();
        actorInfo = null;

        Task<AltarOfDragonTask>.Instance.DeleteMember(slotIndex);

        Disp();

        EnterAltarOfDragonUI.Instance.SetCost();
    }

    void OnSelect()
    {
        if (isEmptySlot)
        {
            if (EnterAltarOfDragonUI.Instance)
                EnterAltarOfDragonUI.Instance.OpenCharacterSelectUI(this);
        }
        else
        {
            Clear();
        }
    }

    public void SetSlotIndex(int getSlotIndex)
    {
        slotIndex = getSlotIndex;
    }

    /// <summary>
    /// Borrows an actor for a slot view, holding the scale, position and layer to return it to.
    /// </summary>
    public class AcotorInfo
    {
        Vector3 oriSclae;
        Vector3 oriPos;
        int layer;

        public AcotorInfo(DnActor getActor, int index)
        {
            actor = getActor;

            // Snapshot of the village player positions; entry 0 is the local actor's return point.
            Vector3[] beforePos = DnVillageFrame.lstPlayerPosition.ToArray();
            
            bool isLocal = DnActor.s_LocalActor == actor;

            // The return scale is fixed, not read from the actor: 1.2 for the local actor, 1.0 for
            // others, while the slot view shrinks it to 0.8.
            oriSclae = isLocal ? new Vector3(1.2f, 1.2f, 1.2f) : new Vector3(1.0f, 1.0f, 1.0f);
            actor.trans.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            oriPos = isLocal ? beforePos[0] : DnVillageFrame.GetActorPos(actor);
            // Each index gets its own distant point, e.g. index 2 goes to (2000, 2000, 1), so
            // views of different slots don't overlap.
            actor.trans.position = new Vector3(1000.0f * index, 1000.0f * index, 1.0f);
            layer = actor.gameObject.layer;
            // The layer stored just above lets ReturnOrigin undo this move into the gui layer.
            SundriesFunc.ChangeLayer(actor.gameObject, "gui", null);
        }

        public DnActor actor { get; private set; }
        public string ActorDesc { get { return "Lv." + actor.State.Level + " " + DnGameAttribute.ActorType2String((DnActorState.ActorType)actor.State.ClassID); } }

        /// <summary>
        /// One-based position of the actor in the player's character list, matched by unique ID, or
        /// -1 if the actor is null or absent; a match at list index 2 gives 3.
        /// </summary>
        public int ActorIndex 
        { 
            get
            {
                if(actor == null)
                    return -1;
                 
                for(int i = 0; i < Task<PlayerTask>.Instance.listCharacters.Count; i++)
                {
                    if(actor.UniqueID == Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique)
                        return (i+1);
                }

                return -1;
            } 
        }

        /// <summary>
        /// After this call the owner drops its reference, so the actor is returned only once per
        /// AcotorInfo.
        /// </summary>
        public void ReturnOrigin()
        {
            if (actor == null)
                return;

            actor.trans.localScale = oriSclae;
            actor.trans.position = oriPos;
            actor.gameObject.layer = layer;
        }
    }


}
