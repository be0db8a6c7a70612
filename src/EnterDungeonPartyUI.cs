/*
 * Runs a dungeon-entry panel with five character slots: slot 0 for the leader, slots 1–2 for the
 * party side (own characters or followed friends), and slots 3–4 for the relay side. Awake caches
 * each slot's widgets into a CharDescInfo list and parallel arrays indexed by slot number.
 * Clicking an occupied slot removes its occupant through DelSlotChar; clicking an empty one opens
 * DungeonCharacterSelectUI and records the slot in m_nSelectedSlotIndex. OnAddPartyMember listens
 * for the "Add Party Member" message while the panel is enabled, and places the incoming actor
 * into that recorded slot through DnPartyCreate. m_nFriendPartyCount feeds the gold cost shown by
 * UpdateNeedPartyGold and checked by OnEnterDungeon, and CheckPartySelectButtonEnable recomputes
 * which slot buttons are clickable after every change.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnterDungeonPartyUI : MonoBehaviour
{
    /// <summary>
    /// Widgets cached for one slot. Awake adds entries in slot order (character01..character05), so
    /// a list index equals the slot number used everywhere else in this class.
    /// </summary>
    class CharDescInfo
    {
        public UILabel       lbCharName;
        public UISprite      sprTable;
        public GameObject    objBaseInfo;
        public GameObject    objCharNum;
        public UILabel       lbSlotNumber;
        public UILabel       lbClassName;
        public UIImageButton btnSlot;
        public UILabel       lbSlot;
    }

    /// <summary>
    /// Set in Awake. The Instance getter asks UIMng to load the deactivated UI when this is still
    /// null; if that load runs Awake, the new component is returned, otherwise null is returned.
    /// </summary>
    static EnterDungeonPartyUI m_Instance = null;

    public static string _MY_NAME = "EnterDungeonPartyUI";
    /// <summary>
    /// Unlike Instance, this only reports whether Awake has already run and never triggers a load.
    /// </summary>
    public static bool   _IS_INSTANCED { get { return m_Instance != null; } }

    public static EnterDungeonPartyUI Instance
    {
        get
        {
            // Both checks are needed: a load is attempted only when no instance exists yet and a
            // UIMng singleton is available to perform it.
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Entry i is slot i: 0 is the leader, 1–2 the party side and 3–4 the relay side, matching the
    /// switch in OpenCharacterSelectUI.
    /// </summary>
    List<CharDescInfo> m_lstCharObject = new List<CharDescInfo>();

    /// <summary>
    /// These five arrays are indexed by slot number 0..4, the same as m_lstCharObject.
    /// </summary>
    UISprite[] m_arrPartyIcon = new UISprite[5];
    GameObject[] m_arrPartyNumObject = new GameObject[5];
    UILabel[] m_arrPartyNumLabel = new UILabel[5];
    /// <summary>
    /// Awake fills the lock-icon and party-name arrays only for slots 1–4, so index 0 of both stays
    /// null; loops over them skip slot 0 or null-check.
    /// </summary>
    UISprite[] m_arrPartLockIcon = new UISprite[5];
    UILabel[] m_arrPartyName = new UILabel[5];

    GameObject m_kCharacterRoot;
    GameObject m_kRelayCharacterRoot;

    /// <summary>
    /// Added as a component in Awake and holds the actual party members. Every add or remove in
    /// this class goes through it, and slot lookups (GetPartyMember) read from it.
    /// </summary>
    DnPartyCreate m_PartyCreate = null;

    /// <summary>
    /// Chosen per slot in OpenCharacterSelectUI and passed to the select UI to pick which social
    /// list it shows.
    /// </summary>
    public SocialTask.SocialType m_eOpenSocialType = SocialTask.SocialType.None;

    int m_nTotalUseItemGold = 0;
    /// <summary>
    /// Party-side capacity, computed as the clear-rank growth value plus 1. IsPartyFull compares
    /// the party-side member count with it, so a value of 2 allows one member besides the leader.
    /// </summary>
    public int mPartyCount = 1;
    /// <summary>
    /// Slot last opened for selection; -1 means none, and OnAddPartyMember ignores incoming members
    /// while it is -1.
    /// </summary>
    private int m_nSelectedSlotIndex = -1;
    private bool m_bPartyListUpdated = false;

    /// <summary>
    /// IsPartyType treats both Leader and Party as the party side; only Relay yields false.
    /// </summary>
    public enum PARTY_TYPE
    {
        Leader,
        Party,
        Relay,
    };

    public PARTY_TYPE mCurPartyType = PARTY_TYPE.Party;

    /// <summary>
    /// Fixed capacity of two; AddAutoSelectFriendItem drops anything past it.
    /// </summary>
    const int m_MaxAutoSelectFriendItem = 2;
    EnterDungeonFriendItem[] m_AutoSelectFriendItems = new EnterDungeonFriendItem[m_MaxAutoSelectFriendItem];
    int m_NumAutoSelectFriendItem = 0;

    void Awake()
    {
        m_Instance = this;

        // Slot 0 gets only an icon and number widgets; slots 1–4 also get a lock icon and a name
        // label.
        for (int i = 0; i < 5; ++i)
        {
            m_arrPartyIcon[i] = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "PartyIcon" + (i + 1), false);
            m_arrPartyNumLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharNumLabel" + (i + 1), false);
            m_arrPartyNumObject[i] = SundriesFunc.FindChildObject(gameObject, "CharNum" + (i + 1));
            if (i != 0)
            {
                m_arrPartLockIcon[i] = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Partylock" + (i + 1), false);
                m_arrPartyName[i] = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "PartyLabel" + (i + 1), false);
                // Each of slots 1–4 gets its own fixed label text from the string table.
                if (i == 1)
                {
                    m_arrPartyName[i].text = Singleton<UIStringMng>.Instance.GetString(7913);
                }
                else if (i == 2)
                {
                    m_arrPartyName[i].text = Singleton<UIStringMng>.Instance.GetString(7914);
                }
                else if (i == 3)
                {
                    m_arrPartyName[i].text = Singleton<UIStringMng>.Instance.GetString(7916);
                }
                else if (i == 4)
                {
                    m_arrPartyName[i].text = Singleton<UIStringMng>.Instance.GetString(7917);
                }
            }
        }

        m_kCharacterRoot = SundriesFunc.FindChildObject(gameObject, "character_root");
        m_kRelayCharacterRoot = SundriesFunc.FindChildObject(gameObject, "relaycharacter_root");
        // A new DnPartyCreate is attached on every Awake, and all of this panel's party state
        // lives in it.
        m_PartyCreate = gameObject.AddComponent<DnPartyCreate>();

        m_partyLimit1 = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "PartyCountLimit1", false);
        m_partyLimit2 = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "PartyCountLimit2", false);

        m_partyLimit1.enabled = true;
        m_partyLimit2.enabled = true;

        // The label for one extra member shows the rank that grants party growth value 1, and the
        // second label shows the rank for value 2. SetPartyCount hides them once mPartyCount
        // reaches 2 and 3 respectively.
        m_partyLimit1.text = Singleton<UIStringMng>.Instance.GetStringFormat(10174, GrowUp.GetRankByValue(GrowupType.Party, 1));
        m_partyLimit2.text = Singleton<UIStringMng>.Instance.GetStringFormat(10174, GrowUp.GetRankByValue(GrowupType.Party, 2));


        m_limitSprite1 = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "PartyCountLimitIcon1", false);
        m_limitSprite2 = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "PartyCountLimitIcon2", false);

        m_limitSprite1.enabled = true;
        m_limitSprite2.enabled = true;

        rLevelLimit1 = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "RelayCountLimit1", false);
        rLimitSprite1 = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "RelayCountLimitIcon1", false);
        rLevelLimit2 = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "RelayCountLimit2", false);
        rLimitSprite2 = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "RelayCountLimitIcon2", false);

        m_labelKeyCount = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_KeyCount", true);

        partyDesc = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "PartyDesc", false);
        partyCostLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CostLabel", false);
        m_VIPFreeCountLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "FreePartyCountLabel", false);

        // Order matters: list position becomes the slot index. Characters 01–03 sit under the
        // party root and 04–05 under the relay root.
        List<GameObject> kCharacterList = new List<GameObject>();
        kCharacterList.Add(SundriesFunc.FindChildObject(m_kCharacterRoot, "character01"));
        kCharacterList.Add(SundriesFunc.FindChildObject(m_kCharacterRoot, "character02"));
        kCharacterList.Add(SundriesFunc.FindChildObject(m_kCharacterRoot, "character03"));
        kCharacterList.Add(SundriesFunc.FindChildObject(m_kRelayCharacterRoot, "character04"));
        kCharacterList.Add(SundriesFunc.FindChildObject(m_kRelayCharacterRoot, "character05"));
        foreach (GameObject kCharName in kCharacterList)
        {
            CharDescInfo kCDI = new CharDescInfo();

            kCDI.lbCharName = SundriesFunc.GetComponentInChildren<UILabel>(kCharName, "Lbl_PartyName", false);
            kCDI.sprTable = SundriesFunc.GetComponentInChildren<UISprite>(kCharName, "sprite_Party", false);
            kCDI.objBaseInfo = SundriesFunc.FindChildObject(kCharName, "CharBaseInfo");
            kCDI.objCharNum = SundriesFunc.FindChildObject(kCharName, "CharNum");
            kCDI.lbSlotNumber = SundriesFunc.GetComponentInChildren<UILabel>(kCharName, "CharNumLabel1", false);
            kCDI.lbClassName = SundriesFunc.GetComponentInChildren<UILabel>(kCharName, "CharClassName", false);
            // The button name is built from the list count before the add, so the first character
            // looks up "btn_Select1", the second "btn_Select2", and so on.
            kCDI.btnSlot = SundriesFunc.GetComponentInChildren<UIImageButton>(kCharName, string.Format("btn_Select{0}", m_lstCharObject.Count + 1), false);
            kCDI.lbSlot = SundriesFunc.GetComponentInChildren<UILabel>(kCharName, "Lbl_Select", false);

            m_lstCharObject.Add(kCDI);
        }
    }

    public void Open(bool bShow, bool isNest = false)
    {
        // Stored here so OnClose can choose which screen to return to.
        m_EnterNest = isNest;
        m_bPartyListUpdated = false;
        ClearAutoSelectFriendItems();

        // Activating the object runs OnEnable, which starts the once-per-second UpdatePartyCost
        // and registers the add-member listener; deactivating stops both.
        DnGUITools.SetActive(gameObject, bShow);
        // Runs for both showing and hiding, so closing the panel also empties the party.
        m_PartyCreate.DeleteAllPartyMember();

        if (bShow)
        {
            m_nTotalUseItemGold = 0;

            // Blanks every slot's name and hides its base info before the master is re-added
            // below.
            foreach (CharDescInfo kCDI in m_lstCharObject)
            {
                kCDI.lbCharName.text = string.Empty;
                kCDI.objBaseInfo.SetActive(false);
            }

            GameObject kItemUseRoot = SundriesFunc.FindChildObject(gameObject, "ItemUse_root");
            if (kItemUseRoot)
            {
                DnGUITools.SetActive(kItemUseRoot, false);
            }

            // Puts the local actor into the leader slot and refreshes the slot buttons.
            OnAddPartyMaster();

            if (Task<DungeonTask>.Instance != null)
            {
                THdungeonset kInfo = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID);
                if (kInfo != null)
                {
                    m_labelKeyCount.text = string.Format("{0}", kInfo._KeyCount);
                }
            }

            UpdateNeedPartyGold();

            partyDesc.text = Singleton<UIStringMng>.Instance.GetStringFormat(10392, GameModifire.COST_EMPLOY_PARTY);

            HUD_MoneyUI mon = HUD_MoneyUI.Instance;
            // Inside this branch bShow is true, so the HUD anchor depth is set to -0.5.
            if (null != mon)
                mon.SetAnchorDepth(bShow ? -0.5f : DnGameAttribute.HUD_GOLDCASH_DEPTH);

            // These run after OnAddPartyMaster's button refresh, so they override its result for
            // relay slots 3 and 4 until the next CheckPartySelectButtonEnable call.
            m_lstCharObject[3].btnSlot.enabled = (Task<PlayerTask>.Instance.CreateCharacterCount > 1);
            m_lstCharObject[4].btnSlot.enabled = (Task<PlayerTask>.Instance.CreateCharacterCount > 1);

            Task<DungeonTask>.Instance.OnReqCharCheckStarCount(0);
        }
        // Mirrors the visibility just applied; OnClose also clears it.
        m_bOpen = bShow;
    }

    /// <summary>
    /// The cost is COST_EMPLOY_PARTY times the number of friend members; own characters cost
    /// nothing. For example, with a cost of 100 and 2 friends the cost is 200. It drops to 0 while
    /// the VIP exemption allowance is positive and the used count is below it, for example 1 used
    /// of 3.
    /// </summary>
    public void UpdateNeedPartyGold()
    {
        int needGold = GameModifire.COST_EMPLOY_PARTY * m_nFriendPartyCount;

        if (DnVipSystem.GetPartyCostExemptionMaxCntSum(Task<PlayerTask>.Instance.VIPPoint) > 0
            && Task<VipSystemTask>.Instance.VIP_PartyCostCount < DnVipSystem.GetPartyCostExemptionMaxCntSum(Task<PlayerTask>.Instance.VIPPoint))
        {
            needGold = 0;
        }

        // "#,0" groups thousands, so 12345 shows as "12,345", with the separator following the
        // current culture.
        partyCostLabel.text = string.Format("{0:#,0}", needGold);
        // Red flags a cost the player cannot pay. OnEnterDungeon makes the blocking check when
        // entering.
        if (needGold > Task<PlayerTask>.Instance.Inventory.Gold)
        {
            partyCostLabel.color = Color.red;
        }
        else
        {
            partyCostLabel.color = Color.white;
        }
    }

    /// <summary>
    /// Incremented when a friend's character is added and decremented when one is removed.
    /// SetPartyCount resets it to 0 before restoring own characters, which never count toward it.
    /// </summary>
    public int m_nFriendPartyCount = 0;
    UILabel m_labelKeyCount;

    /// <summary>
    /// Starts by locking slots 1–4 and resetting their labels, then unlocks them by progress, then
    /// restores the last saved own characters and refreshes the buttons.
    /// </summary>
    public void SetPartyCount()
    {
        m_partyLimit1.enabled = true;
        m_partyLimit2.enabled = true;

        m_limitSprite1.enabled = true;
        m_limitSprite2.enabled = true;

        for (int i = 0; i < 5; i++)
        {
            if (i == 0)
                continue;

            if (m_arrPartLockIcon[i] != null)
            {
                m_arrPartLockIcon[i].gameObject.SetActiveRecursively(true);
            }

            // PartyIconDeActive makes the name label visible, so the hide on the next lines must
            // come after it, or locked slots would keep their names showing.
            PartyIconDeActive(i);
            if (m_arrPartyName[i] != null)
            {
                m_arrPartyName[i].gameObject.SetActiveRecursively(false);
            }

            m_lstCharObject[i].lbSlot.text = Singleton<UIStringMng>.Instance.GetString(6185);
        }

        // For example, a growth value of 1 gives mPartyCount 2 and unlocks only slot 1; a value of
        // 2 gives 3 and unlocks slots 1 and 2 and hides both limit hints.
        mPartyCount = GrowUp.GetMaxValueFromRank(GrowupType.Party, Task<DungeonTask>.Instance.GetTotalClearRankCount()) + 1;

        if (mPartyCount >= 3)
        {
            m_partyLimit2.enabled = false;
            m_partyLimit1.enabled = false;

            m_limitSprite1.enabled = false;
            m_limitSprite2.enabled = false;

            if (m_arrPartLockIcon[1] != null)
            {
                m_arrPartLockIcon[1].gameObject.SetActiveRecursively(false);
            }

            if (m_arrPartLockIcon[2] != null)
            {
                m_arrPartLockIcon[2].gameObject.SetActiveRecursively(false);
            }

            if (m_arrPartyName[1] != null)
            {
                m_arrPartyName[1].gameObject.SetActiveRecursively(true);
            }

            if (m_arrPartyName[2] != null)
            {
                m_arrPartyName[2].gameObject.SetActiveRecursively(true);
            }
        }
        else if(mPartyCount >= 2)
        {
            m_partyLimit1.enabled = false;
            m_limitSprite1.enabled = false;

            if (m_arrPartLockIcon[1] != null)
            {
                m_arrPartLockIcon[1].gameObject.SetActiveRecursively(false);
            }

            if (m_arrPartyName[1] != null)
            {
                m_arrPartyName[1].gameObject.SetActiveRecursively(true);
            }
        }

        // Relay slots unlock by owned character count: 3 or more opens slots 3 and 4, exactly 2
        // opens only slot 3, and fewer leaves both locked.
        int characterCount = Task<PlayerTask>.Instance.listCharacters.Count;
        if (characterCount >= 3)
        {
            if (m_arrPartLockIcon[3] != null)
            {
                m_arrPartLockIcon[3].gameObject.SetActiveRecursively(false);
            }
            if (m_arrPartLockIcon[4] != null)
            {
                m_arrPartLockIcon[4].gameObject.SetActiveRecursively(false);
            }
            if (m_arrPartyName[3] != null)
            {
                m_arrPartyName[3].gameObject.SetActiveRecursively(true);
            }
            if (m_arrPartyName[4] != null)
            {
                m_arrPartyName[4].gameObject.SetActiveRecursively(true);
            }
        }
        else if (characterCount >= 2)
        {
            if (m_arrPartLockIcon[3] != null)
            {
                m_arrPartLockIcon[3].gameObject.SetActiveRecursively(false);
            }
            if (m_arrPartyName[3] != null)
            {
                m_arrPartyName[3].gameObject.SetActiveRecursively(true);
            }
        }

        // Only friends count toward the cost, and the restore below adds own characters only, so
        // the count starts from zero here.
        m_nFriendPartyCount = 0;

        LoadPartySetOfLastBattle();
        CheckPartySelectButtonEnable();
    }

    void SavePartySet(int nSlotNumber, long nCharacterId)
    {
        // The key is scoped per player by PlayerPrefsUniqueKey and per slot, and the value is the
        // character id as text. Writing -1 marks the slot as empty.
        string strKey = string.Format("PartySet_{0}_{1}", DnGameAttribute.PlayerPrefsUniqueKey(), nSlotNumber);
        PlayerPrefs.SetString(strKey, nCharacterId.ToString());
    }

    long LoadPartySet(int nSlotNumber)
    {
        string strKey = string.Format("PartySet_{0}_{1}", DnGameAttribute.PlayerPrefsUniqueKey(), nSlotNumber);
        // A missing key yields "-1", meaning no saved character. long.Parse would throw on
        // non-numeric text; SavePartySet only writes long.ToString() values.
        long nCharacterId = long.Parse(PlayerPrefs.GetString(strKey, "-1"));

        return nCharacterId;
    }

    void LoadPartySetOfLastBattle()
    {
        // Starts at 1 because the leader slot is never saved; slots 1–2 restore to the party side
        // and 3–4 to the relay side.
        for (int i = 1; i < m_lstCharObject.Count; ++i)
        {
            long nCharacterId = LoadPartySet(i);
            if (nCharacterId != -1)
            {
                bool isParty = (i <= 2) ? true : false;

                // A character already on either side is skipped, as is any slot whose side is
                // full; the saved entry is kept, so a later open can still restore it.
                if (Task<PartyTask>.Instance.IsPartyMember(Singleton<PmNetworkManager>.Instance.AccountUnique, nCharacterId, true))
                {
                    continue;
                }

                if (Task<PartyTask>.Instance.IsPartyMember(Singleton<PmNetworkManager>.Instance.AccountUnique, nCharacterId, false))
                {
                    continue;
                }

                if (isParty == true && Task<PartyTask>.Instance.IsPartyFull())
                {
                    continue;
                }

                if (isParty == false && Task<PartyTask>.Instance.IsRelayFull())
                {
                    continue;
                }

                DnActorBaseNet kActorBase = Task<PlayerTask>.Instance.GetActorBaseNet(nCharacterId);
                if (kActorBase != null)
                {
                    // Added under the player's own account, so m_nFriendPartyCount is left
                    // unchanged.
                    m_PartyCreate.AddPartyMember(Singleton<PmNetworkManager>.Instance.AccountUnique, kActorBase, true, isParty, i);
                    SetPartyMemberName(kActorBase.CharacterUnique, Task<PlayerTask>.Instance.NickName);
                    string strWithTerminate = Singleton<UIStringMng>.Instance.GetString(11156);
                    m_lstCharObject[i].lbSlot.text = strWithTerminate;
                }
                else
                {
                    // The saved character no longer exists for this player, so the entry is
                    // cleared to -1 to stop future restore attempts.
                    SavePartySet(i, -1);
                }
            }
        }
    }

    void CallCheckBoxClick(UICheckbox uiCheckBox)
    {
        uiCheckBox.StartCheck(true);
    }

    // VIP 인원 체크 카운트.
    void UpdatePartyCost()
    {
        // Runs every second through InvokeRepeating. Remaining free uses equal max minus used,
        // floored at 0. When nothing is used yet only "count/max" is shown; otherwise the reset
        // countdown is appended.
        if (DnVipSystem.GetPartyCostExemptionMaxCntSum(Task<PlayerTask>.Instance.VIPPoint) > 0)
        {
            int count = DnVipSystem.GetPartyCostExemptionMaxCntSum(Task<PlayerTask>.Instance.VIPPoint) - Task<VipSystemTask>.Instance.VIP_PartyCostCount;

            if (count < 0)
                count = 0;

            if (count >= DnVipSystem.GetPartyCostExemptionMaxCntSum(Task<PlayerTask>.Instance.VIPPoint))
            {
                if (m_VIPFreeCountLabel != null)
                {
                    m_VIPFreeCountLabel.text = Singleton<UIStringMng>.Instance.GetString(11302) +
                                string.Format(" {0}/{1}", count, DnVipSystem.GetPartyCostExemptionMaxCntSum(Task<PlayerTask>.Instance.VIPPoint));
                }

                return;
            }

            if (m_VIPFreeCountLabel != null)
            {
                m_VIPFreeCountLabel.text = Singleton<UIStringMng>.Instance.GetString(11302) +
                                string.Format(" {0}/{1} ({2:00}:{3:00}:{4:00})",
                                                count,
                                                DnVipSystem.GetPartyCostExemptionMaxCntSum(Task<PlayerTask>.Instance.VIPPoint),
                                                (Task<VipSystemTask>.Instance.RemainPartyCostResetSeconds % 86400) / 3600,
                                                (Task<VipSystemTask>.Instance.RemainPartyCostResetSeconds % 3600) / 60,
                                                Task<VipSystemTask>.Instance.RemainPartyCostResetSeconds % 60);
            }
        }
        else
        {
            if (m_VIPFreeCountLabel != null)
            {
                m_VIPFreeCountLabel.text = Singleton<UIStringMng>.Instance.GetString(11302)+"("+Singleton<UIStringMng>.Instance.GetString(11303) + ")";
            }
        }
    }

    void OnEnable()
    {
        // A delay of 0 runs the first update immediately, then every 1 second while enabled.
        InvokeRepeating("UpdatePartyCost", 0, 1);

        EtMessenger<DnActorBaseNet>.AddListener("Add Party Member", OnAddPartyMember);
    }

    void OnDisable()
    {
        // OnDisable undoes exactly what OnEnable set up, so repeated show and hide cycles never
        // stack invokes or duplicate listeners.
        CancelInvoke("UpdatePartyCost");

        EtMessenger<DnActorBaseNet>.RemoveListener("Add Party Member", OnAddPartyMember);
    }

    void OnClose()
    {
        ClearAutoSelectFriendItems();

        // m_EnterNest must be read before Open(false, false) below resets it to false. A nest
        // entry reopens the nest info screen with the current dungeon's data; otherwise the stage
        // info screen is restored.
        if (m_EnterNest)
        {
            if ((UIManager.instance != null))
            {
                THdungeonset kDungeonSet = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID, false);

                EnterNestShowInfoUIRE kScreen = (UIManager.instance.OpenUI(UIList.EnterRaid_NestInfoUIRE) as EnterNestShowInfoUIRE);
                if (kScreen != null)
                {
                    kScreen.Init(kDungeonSet);
                }
            }
        }
        else
        {
            if (EnterDungeonStageInfoUIRE.Instance)
            {
                EnterDungeonStageInfoUIRE.Instance.PrevOpen();
            }
        }

        m_bOpen = false;

        // Hiding through Open also deactivates the object and deletes all party members.
        Open(false, false);
    }

    void OnEnterDungeon()
    {
        if (Task<DungeonTask>.Instance == null)
        {
            return;
        }

        THdungeonset kInfo = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID);
        if (kInfo == null)
        {
            return;
        }

        // Gold is checked before keys, so when both are short only the gold message box shows. For
        // example, a need of 300 against 250 gold opens the box asking for 300.
        int needGold = GameModifire.COST_EMPLOY_PARTY * m_nFriendPartyCount;

        if (needGold > Task<PlayerTask>.Instance.Inventory.Gold)
        {
            CashStoreNotEnoughMessageBox cScreen = (MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox);
            cScreen.Set(PurchaseType.Gold, needGold);

            return;
        }

        // The key count required by the dungeon table entry is compared against the player's
        // current key time-count.
        if (Task<TimeCountTask>.Instance.GetCurrentCount(eTIME_COUNT.KEY) < kInfo._KeyCount)
        {
            CashStoreNotEnoughMessageBox cScreen = (MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox);
            cScreen.Set(PurchaseType.Key, kInfo._KeyCount);

            return;
        }

        // These steps run only after both resource checks pass; the dungeon-creation request goes
        // last.
        Task<DungeonTask>.Instance.SaveClickDungeonID();
        Task<PlayerTask>.Instance.Inventory.UsedDefaultKey = true;

        Task<DungeonTask>.Instance.RequestMakeDungeonWebServer();
    }

    void OnAddPartyMaster()
    {
        // The master is keyed by the local actor's UniqueID, which SetPartyMemberName then uses to
        // find the master's slot.
        m_PartyCreate.AddPartyMaster();

        SetPartyMemberName(DnActor.s_LocalActor.UniqueID, Task<PlayerTask>.Instance.NickName);

        CheckPartySelectButtonEnable();
    }

    void OnAddPartyMember(DnActorBaseNet actorBase)
    {
        // Nothing is placed while the selection UI is still active, or when no slot has been
        // chosen.
        GameObject kGameObject = DungeonCharacterSelectUI.Instance.gameObject;
        if (kGameObject.activeSelf == true)
        {
            return;
        }

        if (m_nSelectedSlotIndex == -1)
        {
            return;
        }

        // For the leader slot the incoming actor is not used: the current leader is removed and
        // the local master is added again.
        if (m_nSelectedSlotIndex == 0)
        {
            DelSlotChar(0);

            OnAddPartyMaster();
            return;
        }

        string strWithTerminate = Singleton<UIStringMng>.Instance.GetString(11156);
        m_lstCharObject[m_nSelectedSlotIndex].lbSlot.text = strWithTerminate;

        // A character that belongs to a known social account is added under that account and
        // raises the friend cost. Otherwise it must be one of the player's own characters; it is
        // added under the player's account and remembered in PlayerPrefs for this slot.
        SocialTask.AccountInfo accountInfo = Task<SocialTask>.Instance.FindAccountInfoFromCharacterUnique(actorBase.CharacterUnique);
        if (accountInfo != null)
        {
            // IsPartyType reflects mCurPartyType, which was set when this slot was opened, so
            // slots 3–4 land on the relay side.
            m_PartyCreate.AddPartyMember(accountInfo.accountUniqueID, actorBase, true, IsPartyType(), m_nSelectedSlotIndex);
            SetPartyMemberName(actorBase.CharacterUnique, accountInfo.nickName);

            m_nFriendPartyCount++;
            UpdateNeedPartyGold();
        }
        else
        {
            DnActorBaseNet kActorBase = Task<PlayerTask>.Instance.GetActorBaseNet(actorBase.CharacterUnique);
            if (kActorBase != null)
            {
                SavePartySet(m_nSelectedSlotIndex, actorBase.CharacterUnique);
                m_PartyCreate.AddPartyMember(Singleton<PmNetworkManager>.Instance.AccountUnique, actorBase, true, IsPartyType(), m_nSelectedSlotIndex);
                SetPartyMemberName(actorBase.CharacterUnique, Task<PlayerTask>.Instance.NickName);
            }
        }

        CheckPartySelectButtonEnable();
    }

    void OnAddRelayMember(DnActorBaseNet actorBase)
    {
        // Same flow as OnAddPartyMember, except the member always goes to the relay side, and for
        // slot 0 the removed leader is followed by adding the incoming actor rather than the local
        // master.
        GameObject kGameObject = DungeonCharacterSelectUI.Instance.gameObject;
        if (kGameObject.activeSelf == true)
        {
            return;
        }

        if (m_nSelectedSlotIndex == -1)
        {
            return;
        }

        if (m_nSelectedSlotIndex == 0)
        {
            DelSlotChar(0);

        }
        else
        {
            string strWithTerminate = Singleton<UIStringMng>.Instance.GetString(11156);
            m_lstCharObject[m_nSelectedSlotIndex].lbSlot.text = strWithTerminate;
        }

       
        SocialTask.AccountInfo accountInfo = Task<SocialTask>.Instance.FindAccountInfoFromCharacterUnique(actorBase.CharacterUnique);
        if (accountInfo != null)
        {
            m_PartyCreate.AddPartyMember(accountInfo.accountUniqueID, actorBase, true, false, m_nSelectedSlotIndex);
            SetPartyMemberName(actorBase.CharacterUnique, accountInfo.nickName);

            m_nFriendPartyCount++;
            UpdateNeedPartyGold();
        }
        else
        {
            DnActorBaseNet kActorBase = Task<PlayerTask>.Instance.GetActorBaseNet(actorBase.CharacterUnique);
            if (kActorBase != null)
            {
                SavePartySet(m_nSelectedSlotIndex, actorBase.CharacterUnique);
                m_PartyCreate.AddPartyMember(Singleton<PmNetworkManager>.Instance.AccountUnique, actorBase, true, false, m_nSelectedSlotIndex);
                SetPartyMemberName(actorBase.CharacterUnique, Task<PlayerTask>.Instance.NickName);
            }
        }

        CheckPartySelectButtonEnable();
    }

    public bool IsPartyFull()
    {
        // Full once the party-side count reaches mPartyCount; for example, with mPartyCount 2 a
        // count of 2 reports full.
        return (Task<PartyTask>.Instance.GetPartyMemeberCount(true) >= mPartyCount);
    }

    public bool IsRelayFull()
    {
        // Two matches the two relay slots, 3 and 4.
        return (Task<PartyTask>.Instance.GetPartyMemeberCount(false) >= 2);
    }

    public void OnUnselectFriend(EnterDungeonFriendItem friendItem)
    {
        if (friendItem.accountInfo != null)
        {
            // The slot display is cleared before DelPartyMember, because SetPartyMemberName finds
            // the slot through the member still held in DnPartyCreate.
            SetPartyMemberName(friendItem.RepresentCharacterUniqueID, string.Empty);

            SocialTask.AccountInfo accountInfo = friendItem.accountInfo;
            if (m_PartyCreate.DelPartyMember(accountInfo.accountUniqueID, friendItem.RepresentCharacterUniqueID) == true)
            {
                SocialTask.AccountInfo kAccountInfo = Task<SocialTask>.Instance.FindAccountInfoFromCharacterUnique(friendItem.RepresentCharacterUniqueID);
                if (kAccountInfo != null)
                {
                    m_nFriendPartyCount--;
                    UpdateNeedPartyGold();
                }
                else
                {
                    // Clears the saved entry of m_nSelectedSlotIndex, the slot last opened in
                    // OpenCharacterSelectUI.
                    SavePartySet(m_nSelectedSlotIndex, -1);
                }

                CheckPartySelectButtonEnable();
            }
        }
        else
        {
            Debug.Log("EnterDungeonPartyUI OnUnselectFriend : friendItem.accountInfo is null");
        }

        // Reset whether or not a member was removed.
        Task<DungeonTask>.Instance.RE_ENTER_DUNGEON = false;
    }

    private void PartyIconActive(int n, DnPartyCreate.PartyMember partyMember)
    {
        if (m_arrPartyIcon[n] != null)
        {
            m_arrPartyIcon[n].gameObject.SetActiveRecursively(true);
        }
        if (m_arrPartyName[n] != null)
        {
            m_arrPartyName[n].gameObject.SetActiveRecursively(false);
        }

        // The icon is picked from the member actor's class.
        SundriesFunc.ChangeSpriteIcon(m_arrPartyIcon[n],
            DnGameAttribute.ActorType2ImageString((DnActorState.ActorType)partyMember.actor.State.ClassID), 0);

        int nIndex = Task<PlayerTask>.Instance.GetCharIndex(partyMember.charID);
        // The number badge is shown only for a positive character index. This method never hides
        // it; PartyIconDeActive does.
        if (nIndex > 0)
        {
            if (m_arrPartyNumObject[n] != null)
            {
                m_arrPartyNumObject[n].gameObject.SetActiveRecursively(true);
            }

            if (m_arrPartyNumLabel[n] != null)
            {
                m_arrPartyNumLabel[n].text = nIndex.ToString();
            }
        }
    }

    /// <summary>
    /// Reverses PartyIconActive: hides the icon and number badge and shows the slot's name label
    /// again.
    /// </summary>
    private void PartyIconDeActive(int n)
    {
        if (m_arrPartyIcon[n] != null)
        {
            m_arrPartyIcon[n].gameObject.SetActiveRecursively(false);
        }

        if (m_arrPartyNumObject[n] != null)
        {
            m_arrPartyNumObject[n].gameObject.SetActiveRecursively(false);
        }
        if (m_arrPartyName[n] != null)
        {
            m_arrPartyName[n].gameObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Callers pass a character unique id. An empty nickname clears the slot display and icon, and
    /// an unknown id changes nothing.
    /// </summary>
    private void SetPartyMemberName(long CharactoraccountUnique, string strNickName)
    {
        DnPartyCreate.PartyMember partyMember = m_PartyCreate.GetPartyMember(CharactoraccountUnique);
        if (partyMember != null)
        {
            SocialTask.AccountInfo accountInfo = Task<SocialTask>.Instance.FindAccountInfoFromCharacterUnique(CharactoraccountUnique);
            for (int i = 0; i < 5; ++i)
            {
                // Slots are matched by a two-digit number in the member's position name: i = 0
                // looks for "01", so "character01" maps to slot 0. The loop stops at the first
                // match.
                if (partyMember.positionName.Contains(string.Format("{0:D2}", (i + 1))))
                {
                    m_lstCharObject[i].lbCharName.text = strNickName;
                    m_lstCharObject[i].objBaseInfo.SetActive(strNickName.Length > 0);
                    // The number badge is shown only for characters without a social account, that
                    // is, the player's own characters.
                    m_lstCharObject[i].objCharNum.SetActive(null == accountInfo);

                    if (strNickName.Length > 0)
                    {
                        // A friend's level and class come from the party member's actor state. An
                        // own character's come from its DnActorBaseNet, together with its
                        // character index when that is positive.
                        if (accountInfo != null)
                        {
                            m_lstCharObject[i].lbClassName.text = string.Format("Lv.{0} {1}", partyMember.actor.State.Level, DnGameAttribute.ActorType2String((DnActorState.ActorType)partyMember.actor.State.ClassID));
                        }
                        else
                        {
                            DnActorBaseNet kActorBase = Task<PlayerTask>.Instance.GetActorBaseNet(CharactoraccountUnique);
                            if (kActorBase != null)
                            {
                                int nIndex = Task<PlayerTask>.Instance.GetCharIndex(CharactoraccountUnique);
                                m_lstCharObject[i].lbSlotNumber.text = (nIndex > 0) ? nIndex.ToString() : string.Empty;
                                m_lstCharObject[i].lbClassName.text = string.Format("Lv.{0} {1}", kActorBase.Level, DnGameAttribute.ActorType2String((DnActorState.ActorType)kActorBase.ClassID));
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(strNickName) == false)
                    {
                        m_lstCharObject[i].sprTable.spriteName = "Name_Tag_02";

                        PartyIconActive(i, partyMember);
                    }
                    else
                    {
                        m_lstCharObject[i].sprTable.spriteName = "Name_Tag_01";

                        PartyIconDeActive(i);
                    }
                    break;
                }
            }
        }
    }

    public Transform GetCharacterTransform(string strPositionName)
    {
        // Looks up the named position object, then its "PartyPosNember" child, and returns that
        // child's transform.
        GameObject kGameObject = SundriesFunc.FindChildObject(gameObject, strPositionName);
        GameObject kPartyPosNEmber = SundriesFunc.FindChildObject(kGameObject, "PartyPosNember");
        return kPartyPosNEmber.transform;
    }

    void ClearAutoSelectFriendItems()
    {
        // Resets the fill count to zero and nulls every entry, so a later AddAutoSelectFriendItem
        // starts again at index 0.
        m_NumAutoSelectFriendItem = 0;
        for (int i = 0; i < m_AutoSelectFriendItems.Length; i++)
        {
            m_AutoSelectFriendItems[i] = null;
        }
    }

    void AddAutoSelectFriendItem(EnterDungeonFriendItem friendItem)
    {
        // Items past the two-item capacity are ignored without notice.
        if (m_NumAutoSelectFriendItem >= m_AutoSelectFriendItems.Length)
        {
            return;
        }

        m_AutoSelectFriendItems[m_NumAutoSelectFriendItem] = friendItem;
        m_NumAutoSelectFriendItem++;
    }

    public bool IsPartyType() { return (mCurPartyType == PARTY_TYPE.Relay) ? false : true; }

    ///////////////////////////////
    //  Button Event
    ///////////////////////////////

    void OnHelp()
    {
        // Without an OperatorTask instance the help request is skipped.
        if (Task<OperatorTask>.Instance == null)
        {
            return;
        }

        Task<OperatorTask>.Instance.OnUIHelp("DungeonParty_Relay");
    }

    public void RecommandAddFriend()
    {

    }

    public void OpenCharacterSelectUI(int nSlotIndex)
    {
        DungeonCharacterSelectUI kDungUI = DungeonCharacterSelectUI.Instance;
        if (kDungUI != null)
        {
            string strFuncName = string.Empty;
            long nAccountId = 0;
            long nCharId = 0;
            // The slot's current occupant, if any, is passed on so the select UI knows who is
            // there; both ids stay 0 for an empty slot.
            DnPartyCreate.PartyMember partyMember = m_PartyCreate.GetPartyMember(nSlotIndex);
            if (partyMember != null)
            {
                nAccountId = partyMember.m_nAccountId;
                nCharId = partyMember.charID;
            }

            m_nSelectedSlotIndex = nSlotIndex;

            // Slot 0 selects the leader with no social list; slots 1–2 select the party side with
            // the Following list and a friend-list update callback; slots 3–4 select the relay
            // side with no social list. Any other value falls back to the party side with the
            // Recommend list.
            switch (nSlotIndex)
            {
                case 0:
                    {
                        mCurPartyType = PARTY_TYPE.Leader;
                        m_eOpenSocialType = SocialTask.SocialType.None;
                    }
                    break;
                case 1:
                case 2:
                    {
                        mCurPartyType = PARTY_TYPE.Party;
                        m_eOpenSocialType = SocialTask.SocialType.Following;
                        strFuncName = "OnUpdateFriendItemList";
                    }
                    break;
                case 3:
                case 4:
                    {
                        mCurPartyType = PARTY_TYPE.Relay;
                        m_eOpenSocialType = SocialTask.SocialType.None;
                    }
                    break;
                default:
                    {
                        mCurPartyType = PARTY_TYPE.Party;
                        m_eOpenSocialType = SocialTask.SocialType.Recommend;
                        strFuncName = "OnUpdateFriendItemList";
                    }
                    break;
            }
            kDungUI.Open(m_eOpenSocialType, nSlotIndex, nAccountId, nCharId, strFuncName);
            // The callbacks are assigned after Open returns, so they are in place for the user's
            // choice rather than during opening.
            kDungUI.SCB = OnDecideCharacter;
            kDungUI.SlotSCB = OnSelectSlot;
        }
    }


    public bool OnDecideCharacter()
    {
        // Sends the select UI's chosen item; the return value is always true.
        SendPartyInfo(DungeonCharacterSelectUI.Instance.m_SelectItem);
        return true;
    }

    public bool OnSelectSlot(int getAddindex) {
        return true;
    }

    /// <summary>
    /// Only requests the character's data; the member is placed later, when the "Add Party Member"
    /// message reaches OnAddPartyMember.
    /// </summary>
    void SendPartyInfo(EnterDungeonFriendItem friendItem)
    {
        if (friendItem.accountInfo != null)
        {
            SocialTask.AccountInfo accountInfo = friendItem.accountInfo;

            //참여 등록 되있는지 한번 걸러줌.
            bool isParty = IsPartyType();
            if (Task<PartyTask>.Instance.IsPartyMember(accountInfo.accountUniqueID, friendItem.RepresentCharacterUniqueID, isParty))
            {
                return;
            }

            // The leader slot skips the full-party check, because OnAddPartyMember removes the
            // current leader before filling slot 0 again.
            if (isParty == true && mCurPartyType != PARTY_TYPE.Leader && Task<PartyTask>.Instance.IsPartyFull())
            {
                return;
            }

            if (isParty == false && Task<PartyTask>.Instance.IsRelayFull())
            {
                return;
            }

            DnReqCharInfo charInfo = new DnReqCharInfo();
            charInfo.m_nAccountUnique = accountInfo.accountUniqueID;
            charInfo.m_nCharacterUnique = friendItem.RepresentCharacterUniqueID;
            // Parse mode 1 is passed to the server as is.
            charInfo.m_nParseMODE = 1;
            Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHAR_INFO, charInfo);

            Task<DungeonTask>.Instance.RE_ENTER_DUNGEON = false;
        }
        else
        {
            Debug.Log("EnterDungeonPartyUI OnSelectFriend : friendItem.accountInfo is null");
        }
    }

    bool DelSlotChar(int nSlotIndex)
    {
        DnPartyCreate.PartyMember partyMember = m_PartyCreate.GetPartyMember(nSlotIndex);
        if (partyMember != null)
        {
            // Friend status is captured before deletion, because after removal it decides whether
            // to lower the cost count or clear the saved PlayerPrefs slot.
            SocialTask.AccountInfo accountInfo = Task<SocialTask>.Instance.FindAccountInfoFromCharacterUnique(partyMember.charID);
            bool hasAccountInfo = (accountInfo != null);

            // Cleared before DelPartyMember, because SetPartyMemberName needs the member still in
            // DnPartyCreate to find its slot.
            SetPartyMemberName(partyMember.charID, string.Empty);
            bool bDelPartyMember = m_PartyCreate.DelPartyMember(partyMember.m_nAccountId, partyMember.charID);
            if (bDelPartyMember == true)
            {
                if (hasAccountInfo == true)
                {
                    m_nFriendPartyCount--;
                    UpdateNeedPartyGold();
                }
                else
                {
                    // For example, removing an own character from slot 2 writes -1 under that
                    // slot's key, so the next SetPartyCount does not restore it.
                    SavePartySet(nSlotIndex, -1);
                }

                m_lstCharObject[nSlotIndex].lbSlot.text = Singleton<UIStringMng>.Instance.GetString(6185);
                m_lstCharObject[nSlotIndex].objBaseInfo.SetActive(false);
                CheckPartySelectButtonEnable();
            }
            // True means a member was removed; the slot handlers then skip opening the picker.
            return bDelPartyMember;
        }
        return false;
    }

    /// <summary>
    /// The leader slot always opens the picker; its occupant is replaced rather than removed.
    /// </summary>
    void OnSelectLeader()
    {
        OpenCharacterSelectUI(0);
    }

    /// <summary>
    /// Slot buttons toggle: a click on an occupied slot removes the member, and only a click on an
    /// empty slot opens the picker.
    /// </summary>
    void OnSelectParty1()
    {
        if (DelSlotChar(1) == true)
        {
            return;
        }
        OpenCharacterSelectUI(1);
    }

    void OnSelectParty2()
    {
        if (DelSlotChar(2) == true)
        {
            return;
        }
        OpenCharacterSelectUI(2);
    }

    void OnSelectRelay1()
    {
        if (DelSlotChar(3) == true)
        {
            return;
        }
        OpenCharacterSelectUI(3);
    }

    void OnSelectRelay2()
    {
        if (DelSlotChar(4) == true)
        {
            return;
        }
        OpenCharacterSelectUI(4);
    }

    void CheckPartySelectButtonEnable()
    {
        // Leader and party buttons start disabled and are re-enabled below only when a choice
        // exists.
        for (int i = 0; i < 3; ++i)
        {
            if (m_lstCharObject[i].btnSlot)
            {
                m_lstCharObject[i].btnSlot.enabled = false;
            }
        }

        int nRemainCharacter = 0;
        // With only one created character, nRemainCharacter stays 0, so the leader button stays
        // disabled and relay slots can only be cleared.
        if (Task<PlayerTask>.Instance.CreateCharacterCount > 1)
        {
            foreach (DnActorBaseNet actorBase in Task<PlayerTask>.Instance.listCharacters)
            {
                bool bFindParty = Task<PartyTask>.Instance.IsPartyMember(Singleton<PmNetworkManager>.Instance.AccountUnique, actorBase.CharacterUnique, true);
                bool bFindRelay = Task<PartyTask>.Instance.IsPartyMember(Singleton<PmNetworkManager>.Instance.AccountUnique, actorBase.CharacterUnique, false);

                if (bFindParty == false && bFindRelay == false)
                {
                    nRemainCharacter++;
                }
            }
        }

        m_lstCharObject[0].btnSlot.enabled = (nRemainCharacter != 0);

        List<SocialTask.AccountInfo> FriendList = Task<SocialTask>.Instance.GetSocialList(SocialTask.SocialType.Following, eSOCIAL_STATE.ALL);
        int remainFollowingCount = 0;
        foreach (SocialTask.AccountInfo info in FriendList)
        {
            // Followers whose current character index is out of range, such as -1 or equal to the
            // list size, are skipped.
            if (info.currentCharacterIndex < 0 || info.currentCharacterIndex >= info.listCharInfo.Count)
            {
                continue;
            }

            bool bFindParty = Task<PartyTask>.Instance.IsPartyMember(info.accountUniqueID, info.listCharInfo[info.currentCharacterIndex].characterUniqueID, true);

            if (bFindParty == false)
            {
                remainFollowingCount++;
            }
        }

        // Recomputed here so the buttons follow the current clear rank even without a new
        // SetPartyCount call.
        mPartyCount = GrowUp.GetMaxValueFromRank(GrowupType.Party, Task<DungeonTask>.Instance.GetTotalClearRankCount()) + 1;

        if (mPartyCount >= 3)
        {
            if (m_arrPartLockIcon[1].gameObject.activeSelf == false && m_lstCharObject[1].btnSlot)
            {
                // An unlocked party slot is clickable when a free own character or free follower
                // exists, or when it is occupied and can be cleared by a click.
                if ((nRemainCharacter != 0) || (remainFollowingCount != 0) || m_lstCharObject[1].lbCharName.text.Length != 0)
                {
                    m_lstCharObject[1].btnSlot.enabled = true;
                }
            }

            if (m_arrPartLockIcon[2].gameObject.activeSelf == false && m_lstCharObject[2].btnSlot)
            {
                if ((nRemainCharacter != 0) || (remainFollowingCount != 0) || m_lstCharObject[2].lbCharName.text.Length != 0)
                {
                    m_lstCharObject[2].btnSlot.enabled = true;
                }
            }
        }
        else if (mPartyCount >= 2)
        {
            if (m_arrPartLockIcon[1].gameObject.activeSelf == false && m_lstCharObject[1].btnSlot)
            {
                if ((nRemainCharacter != 0) || (remainFollowingCount != 0) || m_lstCharObject[1].lbCharName.text.Length != 0)
                {
                    m_lstCharObject[1].btnSlot.enabled = true;
                }
            }
        }

        int characterCount = Task<PlayerTask>.Instance.listCharacters.Count;
        // Relay buttons ignore followers: an unlocked relay slot is enabled when a free own
        // character exists or when it is occupied. For example, with 3 characters, one as leader
        // and one in slot 1, one is free, so an unlocked slot 3 is enabled.
        if (characterCount >= 2)
        {
            m_lstCharObject[3].btnSlot.enabled = false;
            if (m_arrPartLockIcon[3].gameObject.activeSelf == false)
            {
                if (nRemainCharacter != 0)
                {
                    m_lstCharObject[3].btnSlot.enabled = true;
                }
                else
                {
                    if (m_lstCharObject[3].lbCharName.text.Length != 0)
                    {
                        m_lstCharObject[3].btnSlot.enabled = true;
                    }
                }
            }

            m_lstCharObject[4].btnSlot.enabled = false;
            if (m_arrPartLockIcon[4].gameObject.activeSelf == false)
            {
                if (nRemainCharacter != 0)
                {
                    m_lstCharObject[4].btnSlot.enabled = true;
                }
                else
                {
                    if (m_lstCharObject[4].lbCharName.text.Length != 0)
                    {
                        m_lstCharObject[4].btnSlot.enabled = true;
                    }
                }
            }
        }
        else
        {
            m_lstCharObject[3].btnSlot.enabled = false;
            m_lstCharObject[4].btnSlot.enabled = false;
        }
    }

    /// <summary>
    /// Set by Open and cleared by OnClose.
    /// </summary>
    public bool m_bOpen = false;

    /// <summary>
    /// Chooses the screen OnClose returns to; Open resets it on each call.
    /// </summary>
    private bool m_EnterNest = false;

    /// <summary>
    /// May be absent; UpdatePartyCost null-checks it before every write.
    /// </summary>
    private UILabel m_VIPFreeCountLabel;

    // 제한 파티원 제한 텍스트
    private UILabel m_partyLimit1;
    private UILabel m_partyLimit2;
    // 제한 파티원 제한 열쇠
    private UISprite m_limitSprite1;
    private UISprite m_limitSprite2;

    // 제한 레벨 텍스트
    private UILabel rLevelLimit1;
    private UILabel rLevelLimit2;
    // 제한 레벨 열쇠
    private UISprite rLimitSprite1;
    private UISprite rLimitSprite2;

    // 파티출격 금액
    private UILabel partyDesc;
    // 파티출격 금액
    private UILabel partyCostLabel;
}
