/*
 * Shows a picker of either the player's or the enemy's altar actors, chosen by State, building one
 * slot per actor from a loaded prefab with a bar between neighbours. Open activates the UI and
 * calls Set, which rebuilds the slots from AltarOfDragonTask's list, lays them out around the
 * centre, and refreshes the title and refind panel. Slots call SelectCharacter back through
 * Instance, which forwards the actor to the task for the current State. Refinding costs gold until
 * the task's find count reaches REFIND_GOLD_COUNT, then cash after a confirmation box, and either
 * path runs RefindCB once and clears it. Closing shows stage and time and runs GoVillageCB on OK.
 */
using System.Collections.Generic;
using UnityEngine;

public class AltarCharacterSelectUI : MonoBehaviour
{
    public delegate void ReFindCallBack();
    public delegate void GoVillageCallback();

    public enum State
    {
        My,
        Enermy,
    }

    // static
    static AltarCharacterSelectUI m_Instance = null;
    public static string _MY_NAME = "AltarCharacterSelectUI";

    // object
    GameObject characterSlotsParent;
    GameObject characterSlot;           // prefab
    GameObject lineBar;

    GameObject reFindInfoObj;

    // component
    UILabel titleLabel;
    UILabel limitFindCountLabel;
    UILabel findCostLabel;
    UISprite costIcon;
    UILabel cashLabel;
    UILabel goldLabel;

    /// <summary>
    /// Filled in Awake from five children named CharacterSlot1 to CharacterSlot5 under
    /// CharacterSlots.
    /// </summary>
    AltarFightCharacterSelectSlot[] slotArr = new AltarFightCharacterSelectSlot[5];

    /// <summary>
    /// Slots and bars cloned by LoadSlot, tracked so DestroySlots can remove them before each
    /// rebuild.
    /// </summary>
    List<GameObject> characterSlotList = new List<GameObject>();
    List<GameObject> lineBarList = new List<GameObject>();

    // value
    public State state { get; private set; }
    /// <summary>
    /// True once the gold refinds are used up; set in Disp and read by OnRefind to pick cash or
    /// gold.
    /// </summary>
    bool isOverFind = false;

    // call back
    public ReFindCallBack RefindCB;
    /// <summary>
    /// Unlike RefindCB, this is not cleared after it runs.
    /// </summary>
    public GoVillageCallback GoVillageCB;

    // instance
    public static bool _IS_INSTANCED { get { return m_Instance != null; } }
    /// <summary>
    /// If no instance is registered and a UIMng exists, asks it to load this UI by _MY_NAME, then
    /// returns m_Instance, which stays null without a UIMng.
    /// </summary>
    public static AltarCharacterSelectUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (Singleton<UIMng>.Instance)
                    Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        // Registers this object as what the static Instance getter returns.
        m_Instance = this;

        GameObject mainPanel = SundriesFunc.FindChildObject(gameObject, "MainPanel");
        titleLabel = SundriesFunc.GetComponentInChildren<UILabel>(mainPanel, "TitleLabel", false);

        characterSlotsParent = SundriesFunc.FindChildObject(mainPanel, "CharacterSlots");
        // A prefab from resources, not a child; LoadSlot instantiates one per actor.
        characterSlot = Singleton<EtResMng>.Instance.Load<GameObject>("UI/AltarCharacterSlot", false);
        // The scene bar serves as a template: Open hides it and LoadSlot clones it between slots.
        lineBar = SundriesFunc.FindChildObject(characterSlotsParent, "Bar");

        for (int i = 0; i < 5; ++i)
        {
            slotArr[i] = SundriesFunc.GetComponentInChildren<AltarFightCharacterSelectSlot>(characterSlotsParent, string.Format("CharacterSlot{0}", i + 1), false);
        }

        reFindInfoObj = SundriesFunc.FindChildObject(gameObject, "ReFindInfo");
        limitFindCountLabel = SundriesFunc.GetComponentInChildren<UILabel>(reFindInfoObj, "LimitFindCountLabel", false);
        findCostLabel = SundriesFunc.GetComponentInChildren<UILabel>(reFindInfoObj, "CostLabel", false);
        costIcon = SundriesFunc.GetComponentInChildren<UISprite>(reFindInfoObj, "CostIcon", false);

        // Cash
        GameObject obj = SundriesFunc.FindChildObject(reFindInfoObj, "Cash");
        cashLabel = SundriesFunc.GetComponentInChildren<UILabel>(obj, "Label", false);
        // Gold
        obj = SundriesFunc.FindChildObject(reFindInfoObj, "Gold");
        goldLabel = SundriesFunc.GetComponentInChildren<UILabel>(obj, "Label", false);
    }

    public void Open(State getState)
    {
        SetActive(true);

        lineBar.SetActive(false);
        Set(getState);
    }

    public void Set(State getState)
    {
        state = getState;

        LoadSlot();

        Disp();
    }

    void LoadSlot()
    {
        DestroySlots();

        // Same list choice as in Disp: the player's actors for My, the enemy's otherwise.
        List<DnActor> actorList = state == State.My ? Task<AltarOfDragonTask>.Instance.myActorList : Task<AltarOfDragonTask>.Instance.enemyActorList;

        for (int i = 0; i < actorList.Count; ++i)
        {
            GameObject obj = NGUITools.AddChild(characterSlotsParent, characterSlot);

            // Suffixes each clone with a one-based number, e.g. the third gets the clone name plus
            // 3.
            obj.name = string.Format("{0}{1}", obj.name, i + 1);

            obj.GetComponent<AltarFightCharacterSelectSlot>().SetSlot(state, actorList[i]);

            characterSlotList.Add(obj);

            // Bars go only between slots, so n actors give n - 1 bars, e.g. 3 slots and 2 bars.
            if (i < actorList.Count - 1)
            {
                lineBarList.Add(NGUITools.AddChild(characterSlotsParent, lineBar));
            }
        }

        SetSlotPosition();
    }

    void DestroySlots()
    {
        for (int i = 0; i < characterSlotList.Count; ++i)
        {
            Destroy(characterSlotList[i].gameObject);
        }

        characterSlotList.Clear();

        for (int i = 0; i < lineBarList.Count; ++i)
        {
            Destroy(lineBarList[i].gameObject);
        }

        lineBarList.Clear();
    }


    void SetSlotPosition()
    {
        // Slots are 180 apart, centred on x = 0: 3 slots have offsets -1, 0, 1 giving x = -180, 0,
        // 180; 4 slots have offsets -2 to 1 plus 90 giving x = -270, -90, 90, 270.
        bool isOddSlotCount = !(characterSlotList.Count % 2 == 0);

        for (int i = 0; i < characterSlotList.Count; ++i)
        {
            int slotOffset = i - (int)(characterSlotList.Count / 2);
            Vector3 pos = isOddSlotCount ? new Vector3(180.0f * slotOffset, -137.0f, 0.0f) : new Vector3(180.0f * slotOffset + 90.0f, -137.0f, 0.0f);

            characterSlotList[i].transform.localPosition = pos;
        }

        //@ 막대 바 위치 지정
        bool isOddBarCount = !(lineBarList.Count % 2 == 0);

        // Bars follow the same rule by bar count, so 2 bars land at x = -90 and 90, midway between
        // 3 slots at -180, 0 and 180.
        for (int i = 0; i < lineBarList.Count; ++i)
        {
            GameObject obj = lineBarList[i];
            // Clones copy the template's hidden state from Open, so each one is switched on here.
            obj.SetActive(true);

            Transform trans = obj.transform;
            
            int barOffset = i - (int)(lineBarList.Count / 2);
            Vector3 pos = isOddBarCount ? new Vector3(180.0f * barOffset, -160.0f, 0.0f) : new Vector3(180.0f * barOffset + 90.0f, -160.0f, 0.0f);
            trans.localPosition = pos;
            trans.localScale = new Vector3(1f, 350.0f, 0.0f);
        }
    }

    void Disp()
    {
        bool isMyActorList = state == State.My;

        titleLabel.text = isMyActorList ? Singleton<UIStringMng>.Instance.GetString(11164)
                                : Singleton<UIStringMng>.Instance.GetString(11165);

        List<DnActor> actorList = isMyActorList ? Task<AltarOfDragonTask>.Instance.myActorList : Task<AltarOfDragonTask>.Instance.enemyActorList;
        
        // reFindInfo
        reFindInfoObj.SetActive(!isMyActorList);

        // Money is shown only for the enemy list, the only case where the refind panel is visible.
        if (!isMyActorList)
        {
            SetHaveMoney();
        }

        // Gold refinds remain while CharacterFindCount is below REFIND_GOLD_COUNT; with 3 allowed
        // and 3 used, isOverFind is true and the panel shows 0/3 with the cash price and icon.
        isOverFind = (Task<AltarOfDragonTask>.Instance.REFIND_GOLD_COUNT <= Task<AltarOfDragonTask>.Instance.CharacterFindCount);
        // Clamped to zero for display, so extra cash refinds never show a negative count.
        int limitCnt = Task<AltarOfDragonTask>.Instance.REFIND_GOLD_COUNT - Task<AltarOfDragonTask>.Instance.CharacterFindCount;
        limitFindCountLabel.text = string.Format("{0}/{1}", limitCnt <= 0 ? 0 : limitCnt, Task<AltarOfDragonTask>.Instance.REFIND_GOLD_COUNT);

        findCostLabel.text = isOverFind ? Task<AltarOfDragonTask>.Instance.REFIND_CASH_COST.ToString() : Task<AltarOfDragonTask>.Instance.REFIND_GOLD_COST.ToString();
        costIcon.spriteName = isOverFind ? "DragonStone_Icon" : "Gold_Icon";
    }

    /// <summary>
    /// Only forwards to the task; nothing here rebuilds or redraws the list.
    /// </summary>
    public void SelectCharacter(DnActor getActor)
    {
        switch (state)
        {
            case State.My: Task<AltarOfDragonTask>.Instance.SetMyActor(getActor); break;
            case State.Enermy: Task<AltarOfDragonTask>.Instance.SetEnermyActor(getActor); break;
        }
    }

    void SetHaveMoney()
    {
        // The #,0 format adds thousands separators, e.g. 12345 shows as 12,345.
        cashLabel.text = string.Format("{0:#,0}", Task<PlayerTask>.Instance.Inventory.Cash);
        goldLabel.text = string.Format("{0:#,0}", Task<PlayerTask>.Instance.Inventory.Gold);
    }

    void SetActive(bool isActive)
    {
        gameObject.SetActiveRecursively(isActive);
    }

    public void Close()
    {
        SetActive(false);
    }

    void OnRefind()
    {
        // The cash path checks funds and asks for confirmation, with Refind running the callback
        // on OK; the gold path checks funds and runs the callback at once.
        if(isOverFind)
        {
            //DragonStone
            if (Task<PlayerTask>.Instance.Inventory.Cash < Task<AltarOfDragonTask>.Instance.REFIND_CASH_COST)
            {
                MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(5084));
                return;
            }

            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(11172), Singleton<UIStringMng>.Instance.GetStringFormat(11240, Task<AltarOfDragonTask>.Instance.REFIND_CASH_COST), MessageBoxUI.MessageBoxType.OK_CANCEL, Refind, null);
        }
        else
        {
            if (Task<PlayerTask>.Instance.Inventory.Gold < Task<AltarOfDragonTask>.Instance.REFIND_GOLD_COST)
            {
                MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(4733));
                return;
            }

            if(RefindCB != null)
            {
                RefindCB();
                RefindCB = null;
            }
        }
    }

    /// <summary>
    /// Any answer other than OK leaves RefindCB in place for another try.
    /// </summary>
    void Refind(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
    {
        if (eReturnType != MessageBoxUI.MessageBoxReturnType.OK)
            return;

        if (RefindCB != null)
        {
            RefindCB();
            RefindCB = null;
        }
    }

    void OnClose()
    {
        // Splits elapsed seconds into minutes and seconds: 125.7 truncates to 125, giving 2 and 5,
        // shown as 02:05 beside CurrentStage - 1.
        float cleardTime = Task<AltarOfDragonTask>.Instance.timeCount;
        int min = (int)cleardTime / 60;
        int sec = (int)cleardTime % 60;

        string cleardInfoStr = Singleton<UIStringMng>.Instance.GetStringFormat(11298, Task<AltarOfDragonTask>.Instance.CurrentStage - 1, string.Format("{0:00}:{1:00}", min, sec));
        MessageBoxUI.Show(string.Empty, cleardInfoStr, MessageBoxUI.MessageBoxType.OK_CANCEL, ResGoLobbyMessage, null);
    }

    /// <summary>
    /// Only OK reaches GoVillageCB, and the callback stays set, so a later close can run it again.
    /// </summary>
    void ResGoLobbyMessage(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
    {
        if (eReturnType != MessageBoxUI.MessageBoxReturnType.OK)
            return;

        if (GoVillageCB != null)
        {
            GoVillageCB();
        }
    }
}
