/*
 * Represents one character entry in a selection list whose membership comes from
 * AltarOfDragonTask's member list. SetActor binds an actor and records its original scale,
 * position and layer. SetSelect refreshes the labels and board sprite, then moves the actor into
 * the "gui" layer at a position spread out by its list index. ReturnActorPos puts back the
 * recorded transform and layer. The entry whose actor is the first character not already in the
 * member list starts selected and reports itself through SelectCharacterCB.
 */
using UnityEngine;

public class CharacterSelectItem : MonoBehaviour {

	
	UILabel CharIndex_Label;
	public UILabel EquipIndex_Label;
	public UILabel Equip_Label;

    UILabel Name_Label;
    UISlicedSprite Board;
    UISprite CharIcon_Sprite;
    UISprite CharIndex_Sprite; 
    public UISlicedSprite CharSelect_Sprite;
    DnActor mActor;

    public bool isSelect { get; private set; }

    public bool isSelectedSlotCharacter { get; private set; }

    public string CharName
    {
        get
        {
            return Name_Label.text;
        }
        set
        {
            Name_Label.text = value;
        }
    }

    public DnActor Actor
    {
        get
        {
            return mActor;
        }
    }

    public string CharIndex
    {
        get
        {
            return CharIndex_Label.text;
        }
        set
        {
            CharIndex_Label.text = value;
        }
    }

    public int SlotIndex
    {
        // The getter parses the label text, so it throws unless the label holds an integer.
        get { return int.Parse(EquipIndex_Label.text); }
        set {
            // A value of -1 leaves the label's previous text in place.
            if (value != -1)
            {
                EquipIndex_Label.text = value.ToString();
            }
        }
    }

    const string BOARD = "common_List";
    const string BOARD_ME = "common_List_Me";
    const string BOARD_Select = "common_List_comple";

    void Awake()
    {
        CharIndex_Label = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharIndex_Label");

        Name_Label = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Name_Label");
        Board = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "Board");
        EquipIndex_Label = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "EquipIndex_Label", true);
        CharIcon_Sprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CharIcon_Sprite",true);
        Equip_Label = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Equip_Label",true);
        CharIndex_Sprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CharIndex_Sprite");
        CharSelect_Sprite = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "CharSelect_Sprite");

        isSelectedSlotCharacter = false;
    }

    Vector3 oriPos, oriScale;
    int oriLayer;

    int childIndex;

    public void SetActor(DnActor kActor, int getChildIndex)
    {
        if (kActor == null)
        {
            Debug.LogError("PvPCharItem's kActor is null !!!");
            return;
        }
        
        mActor = kActor;
        childIndex = getChildIndex;
        // The member index from AltarOfDragonTask goes straight to SlotIndex; a value of -1 leaves
        // the label unchanged.
        SlotIndex = Task<AltarOfDragonTask>.Instance.GetMemberIndex(mActor.UniqueID);
        CharIndex = childIndex.ToString();

        Vector3[] positions = DnVillageFrame.lstPlayerPosition.ToArray();

        bool isMe = DnActor.s_LocalActor.UniqueID == mActor.UniqueID;
        // The values recorded here are what ReturnActorPos restores later. The local actor goes
        // back to the first village player position at scale 1.2. Every other actor goes back to
        // its village position at scale 1.
        oriScale = isMe ? new Vector3(1.2f, 1.2f, 1.2f) : new Vector3(1.0f, 1.0f, 1.0f);
        oriPos = isMe ? positions[0] : DnVillageFrame.GetActorPos(mActor);
        oriLayer = mActor.gameObject.layer;

        CharIcon_Sprite.spriteName = DnGameAttribute.ActorType2ImageString((DnActorState.ActorType)mActor.State.ClassID);
        // Exactly one actor in the list matches the result of FindFirstShowCharacter, so that
        // entry starts selected.
        SetSelect(mActor.UniqueID == FindFirstShowCharacter());

        // The selection is only reported if SelectCharacterCB was assigned before SetActor was
        // called.
        if (isSelect)
        {
            OnSelect();
        }
    }

    public void SetSelect(bool getIsSelect)
    {
        string name = "Lv." + mActor.State.Level + " " + DnGameAttribute.ActorType2String((DnActorState.ActorType)mActor.State.ClassID);

        isSelect = getIsSelect;

        isSelectedSlotCharacter = Task<AltarOfDragonTask>.Instance.IsMember(mActor.UniqueID);
        CharSelect_Sprite.enabled = isSelectedSlotCharacter;
        EquipIndex_Label.enabled = isSelectedSlotCharacter;
        Equip_Label.enabled = isSelectedSlotCharacter;

        isS_LocalCharacter = mActor.UniqueID == DnActor.s_LocalActor.UniqueID;

        if (isSelect)
            CharName = name + " current";
        else
            CharName = name;
        
        // The board sprite is chosen in priority order: selected first, then the local player's
        // character, then the default.
        Board.spriteName = isSelect ? BOARD_Select : isS_LocalCharacter ? BOARD_ME : BOARD;

        mActor.trans.localScale = new Vector3(1, 1, 1);
        // Each entry moves its actor to a different spot, so actors do not overlap. For example,
        // childIndex 2 places the actor at (600, 600, 1) at unit scale.
        mActor.trans.position = new Vector3(300f * childIndex, 300f * childIndex, 1f);
        SundriesFunc.ChangeLayer(mActor.gameObject, "gui", null);
    }

    public bool isS_LocalCharacter;
    /// <summary>
    /// Undoes the scale, position and layer changes made by SetSelect, using the values recorded in
    /// SetActor.
    /// </summary>
    public void ReturnActorPos()
    {
        mActor.trans.localScale = oriScale;
        mActor.trans.position = oriPos;
        mActor.gameObject.layer = oriLayer;
    }

    public SelectCB SelectCharacterCB = null;
    public delegate void SelectCB(CharacterSelectItem item);

    private void OnSelect()
    {
        if (SelectCharacterCB != null)
        {
            SelectCharacterCB(this);
        }
    }

    /// <summary>
    /// Walks the player's characters in list order and returns the first one whose id is not among
    /// the member entries.
    /// </summary>
    public long FindFirstShowCharacter()
    {
        for (int i = 0; i < Task<PlayerTask>.Instance.listCharacters.Count; i++)
        {
            bool noSelected = false;
            // Only the first five entries of memberList are checked, and a zero entry counts as an
            // empty slot. For example, with characters [A, B, C] and members [A, 0, 0, 0, 0], the
            // result is B.
            for (int j = 0; j < 5; j++)
            {
                if (Task<AltarOfDragonTask>.Instance.memberList[j] != 0)
                {
                    if (Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique == Task<AltarOfDragonTask>.Instance.memberList[j])
                        noSelected = true;
                }
            }

            if (noSelected == false)
                return Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique;
        }

        // When every character is already a member, the local actor's id is returned.
        return DnActor.s_LocalActor.UniqueID;        
    }
}
