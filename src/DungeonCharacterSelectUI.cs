/*
 * Drives a dungeon character-selection window. Open records the slot and preselected ids,
 * activates the window and its message listeners, then either asks SocialTask for a friend or
 * recommend list or builds a list from the player's own other characters. Both paths fill itemList
 * with prefab rows under the grid, sort them with SortTable and pick a default row in
 * SelectDefaultCharacterItem. Picking a row either selects a local actor at once or sends a
 * character-info request; that row is then selected when an "Add Party Member" message reaches
 * OnAddPartyMember. OnSelect confirms through the SCB callback, and OnClose removes the listeners
 * and clears the rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DungeonCharacterSelectUI : MonoBehaviour {
    /// <summary>
    /// Number of rows OnUpdatePartyList adds before waiting for the end of the frame. The counter
    /// is pre-incremented and compared with &gt;, so the pause comes on every 16th row.
    /// </summary>
    const int DELAY_GAP = 15;

    /// <summary>
    /// Chooses whether SendPartyInfo checks and fills the party or the relay roster, and what
    /// IsPartyType reports.
    /// </summary>
    public enum PARTY_TYPE {
        Party,
        Relay,
    }

    public static string _MY_NAME = "DungeonCharacterSelectUI";
	
    static DungeonCharacterSelectUI m_Instance = null;
    public static bool _IS_INSTANCED {
        get { return m_Instance != null; }
    }
    
    /// <summary>
    /// m_Instance is only assigned in Awake. When it is null, this asks UIMng to load the window by
    /// _MY_NAME and then returns m_Instance, which is still null if no instance has awoken.
    /// </summary>
    public static DungeonCharacterSelectUI Instance {
        get {
            if (m_Instance == null)
            {
                if (Singleton<UIMng>.Instance != null)
                {
                    Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
                }
            }
            return m_Instance;
        }
    }

    UILabel tileLabel = null;
    UILabel CharLv_Label = null;

    UILabel CharClass_Label = null;
    UILabel CharIndex_Label = null;

    UISprite CharIcon_Sprite = null;

    EquipInfoParentUI m_EquipInfoParentUI = null;
    
    UIDraggablePanel m_DragPanel = null;
    UIGridCustom m_grid = null;
    GameObject m_goFriendItemObj = null;
    UIImageButton m_CharSelectBtn = null;

    /// <summary>
    /// Rows in the grid, in creation order. It can hold null entries because rows are added before
    /// being checked, so every loop over it skips nulls.
    /// </summary>
    List<EnterDungeonFriendItem> itemList = new List<EnterDungeonFriendItem>();

    /// <summary>
    /// Set once a list has been fully built, and SelectDefaultCharacterItem does nothing until
    /// then. Open resets it.
    /// </summary>
    bool m_bPartyListUpdated = false;
    bool m_bFirstCheck = true;
    
    // 최근에 선택한 캐릭터 정보
    public PARTY_TYPE mCurPartyType = PARTY_TYPE.Party;
    /// <summary>
    /// Account and character ids passed to Open, SEND_INVALID_VALUE until the first Open.
    /// </summary>
    long m_nSelectedAccountId = SendCon.SEND_INVALID_VALUE;
    long m_nSelectedCharId = SendCon.SEND_INVALID_VALUE;

    /// <summary>
    /// Confirmation callback run by OnSelect; returning true closes the window.
    /// </summary>
    public delegate bool SelectCB();
    public SelectCB SCB;

    /// <summary>
    /// Slot-stepping callback called with +1 or -1 by OnSelectRightIndex and OnSelectLeftIndex;
    /// returning true refreshes the character labels.
    /// </summary>
    public delegate bool SlotSelectCB(int addIndex);
    public SlotSelectCB SlotSCB;
    
    /// <summary>
    /// Slot index given to Open. A value of 0 makes OnSelect also send a change-current-character
    /// request.
    /// </summary>
    public int m_nSlotIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// Row currently highlighted, set only by SelectCharacter.
    /// </summary>
    public EnterDungeonFriendItem m_SelectItem
    {
        get;
        private set;
    }

    /// <summary>
    /// List type this window was opened for. The two list-update handlers ignore messages for any
    /// other type.
    /// </summary>
    public SocialTask.SocialType m_eOpenSocialType = SocialTask.SocialType.None;
    
	/// <summary>
	/// Registers the instance and caches child widgets by name before any Open call, since Open and
	/// the list code use them without null checks. The grid gets SortTable as its custom sort, so
	/// every Reposition applies it. The equipment panel is instantiated as a child at a fixed local
	/// position.
	/// </summary>
	void Awake ()
	{
        m_Instance = this;
        GameObject Pnl_Main = SundriesFunc.FindChildObject(gameObject, "MainPanel");

        // 타일 렉이블.
        tileLabel = SundriesFunc.GetComponentInChildren<UILabel>(Pnl_Main, "TileLabel", false);
        tileLabel.text = Singleton<UIStringMng>.Instance.GetString(11153);

        GameObject CharInfo_Pnl = SundriesFunc.FindChildObject(Pnl_Main, "CharacterInfo");

        // 캐릭터의 레벨 렉이블.
        CharLv_Label = SundriesFunc.GetComponentInChildren<UILabel>(CharInfo_Pnl, "CharLv_Label", false);

        // 캐릭터의 이름 렉이블.
        CharClass_Label = SundriesFunc.GetComponentInChildren<UILabel>(CharInfo_Pnl, "CharClass_Label", false);

        // 캐릭터의 인덱스.
        CharIndex_Label = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharIndex_Label", false);

        // 캐릭터 아이콘.
        CharIcon_Sprite = SundriesFunc.GetComponentInChildren<UISprite>(CharInfo_Pnl, "CharIcon_Sprite", false);


        // 체뚜 버튼.
        m_CharSelectBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "CharSelectBtn", false);

        // DragPanel.
        m_DragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject, "DraggablePanel", false);

        // UIGrid.
        m_grid = SundriesFunc.GetComponentInChildren<UIGridCustom>(m_DragPanel.gameObject, "UIGrid", false);
        if (m_grid != null)
        {
            m_grid.sorted = true;
            m_grid.customSortMethod = new UIGridCustom.SortDelegate(SortTable);
        }

        // Item Prefab를 로드한다.
        m_goFriendItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/EnterDungeonFriendItem");

        // 장비 인페이스.
        m_EquipInfoParentUI = SundriesFunc.LoadAndInstantiateUI("UI/EquipInfoParentUI", "CharSelectEquipInfo",gameObject,string.Empty,new Vector3(-197f, 169f, -2f)).GetComponent<EquipInfoParentUI>();
	}

    /// <summary>
    /// Resets per-open state and disables the select button until a selectable row is found.
    /// SetActive(true) runs before the social request so the update listeners are already
    /// registered. A non-empty strCallbackFunc sends the request and leaves building the rows to
    /// the message handlers. An empty one builds the list from the player's own characters at once.
    /// strCallbackFunc must not be null.
    /// </summary>
    public void Open(SocialTask.SocialType eSocialType, int SlotIndex, long nSelectedAccountId, long nSelectedCharId, string strCallbackFunc)
    {
        m_eOpenSocialType = eSocialType;

        m_nSlotIndex = SlotIndex;
        m_nSelectedAccountId = nSelectedAccountId;
        m_nSelectedCharId = nSelectedCharId;
        
        m_bPartyListUpdated = false;
        m_bFirstCheck = true;

        m_CharSelectBtn.enabled = false;

        SetActive(true);

        m_EquipInfoParentUI.gameObject.SetActive(false);

        if (strCallbackFunc.Length > 0)
        {
            Task<SocialTask>.Instance.RequestSocialList(eSocialType, strCallbackFunc);
        }
        else
        {
            UpdateSubCharacterList();
        }        
    }

    /// <summary>
    /// Handles the "OnUpdateFriendItemList" message only when the window was opened for Following,
    /// rebuilding the rows in a coroutine.
    /// </summary>
    void OnUpdateFriendItemList()
    {
        if (m_eOpenSocialType != SocialTask.SocialType.Following) return;

        if (m_bFirstCheck)
        {
            m_bFirstCheck = false;

            int nTotalCount = Task<SocialTask>.Instance.GetTotalCount(SocialTask.SocialType.Following);
        }

        StartCoroutine(OnUpdatePartyList(SocialTask.SocialType.Following));

    }

    /// <summary>
    /// Same as the friend handler, but for the Recommend list.
    /// </summary>
    void OnUpdateRecommendItemList()
    {
        if (m_eOpenSocialType != SocialTask.SocialType.Recommend) return;

        StartCoroutine(OnUpdatePartyList(SocialTask.SocialType.Recommend));
    }

    /// <summary>
    /// 아이템 리스트의 리스트에서 부캐릭터 등록
    /// </summary>
    void UpdateSubCharacterList()
    {
        // The character currently in use comes back from AddEnterDungeonSubCharacterFriendItem as
        // null, but the null is still stored.
        ClearList();

        List<DnActorBaseNet> listCharacters = Task<PlayerTask>.Instance.listCharacters;
        for (int i = 0; i < listCharacters.Count; i++)
        {
            EnterDungeonFriendItem item = AddEnterDungeonSubCharacterFriendItem(listCharacters[i]);
            itemList.Add(item);
        }

        // Repositioning first gives each row its final localPosition, which
        // SelectDefaultCharacterItem compares.
        SortTableList();

        m_bPartyListUpdated = true;

        SelectDefaultCharacterItem();
    }

    /// <summary>
    /// Scans the rows for the highest localPosition.y, both overall and among rows whose account
    /// and character are in neither the party (true) nor the relay (false). A free row is
    /// preferred, and the select button is enabled only if its partyTime is 0 or NowDiffSeconds has
    /// reached it. Otherwise the topmost row is requested and the button keeps its current state.
    /// For example, with rows at y 0, -80 and -160 where the row at 0 is a party member, the row at
    /// -80 is picked.
    /// </summary>
    void SelectDefaultCharacterItem()
    {        
        if (m_bPartyListUpdated == false) return;

        EnterDungeonFriendItem tempItem = null;
        EnterDungeonFriendItem topItem = null;
        
        foreach (EnterDungeonFriendItem item in itemList)
        {
            if (item == null) continue;

            if (topItem == null || topItem.transform.localPosition.y < item.transform.localPosition.y)
            {
                topItem = item;
            }

            bool bIsPartyMember = Task<PartyTask>.Instance.IsPartyMember(item.accountInfo.accountUniqueID, item.RepresentCharacterUniqueID, true);
            bool bIsRelayMember = Task<PartyTask>.Instance.IsPartyMember(item.accountInfo.accountUniqueID, item.RepresentCharacterUniqueID, false);
            if (bIsPartyMember == false && bIsRelayMember == false)
            {
                if (tempItem == null || tempItem.transform.localPosition.y < item.transform.localPosition.y)
                {
                    tempItem = item;
                }
            }
        }

        // Party member가 아닌 친구가 있는 경우에 선택된 캐릭터로 보낸다.
        if (tempItem)
        {
            SocialTask.AccountInfo accountInfo = tempItem.accountInfo;
            m_CharSelectBtn.enabled = Singleton<PmNetworkManager>.Instance.NowDiffSeconds() >= accountInfo.partyTime || accountInfo.partyTime == 0;
            RequestCharacterInfo(tempItem);
        }
        else
        {
            RequestCharacterInfo(topItem);
        }
    }
    
    /// <summary>
    /// Rebuilds the rows for one social type while the wait box is shown. After ClearList one frame
    /// passes before new rows are added. The grid stays inactive while rows are added, and every
    /// 16th row waits for the end of the frame. Friend rows come first, then the player's other
    /// characters. The grid is then reactivated and sorted, and a default row is chosen.
    /// </summary>
    IEnumerator OnUpdatePartyList(SocialTask.SocialType eSocialType)
    {
        WebPacketWaitBox.Instance.SetImgDisable();

        WebPacketWaitBox.Instance._Show(true);

        ClearList();
        yield return null;

        EnterDungeonFriendItem itemBase = null;


        List<SocialTask.AccountInfo> listAccountInfo = Task<SocialTask>.Instance.GetSocialList(eSocialType, eSOCIAL_STATE.ALL);

        m_grid.gameObject.SetActive(false);

        int delayCnt = 0;
        foreach (SocialTask.AccountInfo kaccountinfo in listAccountInfo)
        {
            itemBase = AddEnterDungeonFriendItem();
            itemList.Add(itemBase);

            if (null == itemBase)
            {
                continue;
            }

            if (++delayCnt > DELAY_GAP)
            {
                delayCnt = 0;
                yield return new WaitForEndOfFrame();
            }

            itemBase.SetInfo(kaccountinfo);

            // Rows in the party get an "A_" prefix and others "B_", followed by the account id
            // zero-padded to ten digits. For example, id 42 in the party becomes "A_0000000042".
            itemBase.name = itemBase.PartyCheck ? string.Format("A_{0:D10}", kaccountinfo.accountUniqueID) : string.Format("B_{0:D10}", kaccountinfo.accountUniqueID);
            // These strings are the message names SetActive listens on for OnSelectFriend and
            // OnUnselectFriend.
            itemBase.onSelectItemEventString = "OnSelectFriend";
            itemBase.onUnselectItemEventString = "OnUnSelectFriend";
        }

        List<DnActorBaseNet> listCharacters = Task<PlayerTask>.Instance.listCharacters;
        for (int i = 0; i < listCharacters.Count; ++i )
        {
            if (++delayCnt > DELAY_GAP)
            {
                delayCnt = 0;
                yield return new WaitForEndOfFrame();
            }

            itemBase = AddEnterDungeonSubCharacterFriendItem(listCharacters[i]);
            itemList.Add(itemBase);
        }

        m_grid.gameObject.SetActive(true);

        SortTableList();

        m_bPartyListUpdated = true;

        SelectDefaultCharacterItem();

        WebPacketWaitBox.Instance._Show(false);

    }
    
    /// <summary>
    /// Applies SortTable through the grid reposition, then resets the drag panel's position.
    /// </summary>
    public void SortTableList()
    {
        m_grid.Reposition();
        m_DragPanel.ResetPosition();
    }


    /// <summary>
    /// Builds a row for one of the player's own characters. It returns null for a null actor, for
    /// the character currently in use, or when the prefab row fails. The row carries a new
    /// AccountInfo under the player's own account id, with a fixed nickname string, a single
    /// CharacterInfo taken from the actor, and social type None.
    /// </summary>
    EnterDungeonFriendItem AddEnterDungeonSubCharacterFriendItem(DnActorBaseNet ActorBase)
    {
        if (ActorBase == null)
        {
            return null;
        }

        if (ActorBase.CharacterUnique == Task<PlayerTask>.Instance.CurrentCharacterUnique)
        {
            return null;
        }

        // Item Prefab를 활성화한다.
        EnterDungeonFriendItem item = AddEnterDungeonFriendItem();

        if( item == null )
        {
            return null;
        }

        SocialTask.AccountInfo accountInfo = new SocialTask.AccountInfo();

        accountInfo.nickName = Singleton<UIStringMng>.Instance.GetString(7844);
        accountInfo.accountUniqueID = Singleton<PmNetworkManager>.Instance.AccountUnique;

        SocialTask.CharacterInfo charInfo = new SocialTask.CharacterInfo();
        charInfo.characterUniqueID  = ActorBase.CharacterUnique;
        charInfo.classID            = (byte)(ActorBase.ClassID);
        charInfo.level              = ActorBase.Level;
        charInfo.firstSkillID       = 0;

        accountInfo.listCharInfo.Add(charInfo);
        accountInfo.completeCharInfo = true;
        accountInfo.type = SocialTask.SocialType.None;

        item.SetInfo(accountInfo, charInfo);

        item.name = item.PartyCheck ? string.Format("A_{0:D10}", accountInfo.accountUniqueID) : string.Format("B_{0:D10}", accountInfo.accountUniqueID);
        item.onSelectItemEventString = "OnSelectFriend";
        item.onUnselectItemEventString = "OnUnSelectFriend";

        return item;

    }




    /// <summary>
    /// Adds a placeholder row for an id of 1 or more under the player's own account. The character
    /// id is -10000 - id and the class cycles through 1 to 4: id 3 gives -10003 with class 3, and
    /// id 5 gives -10005 with class 1.
    /// </summary>
    void AddEnterDungeonDummyFriendItem( int id )
    {
        if( id <= 0 )
        {
            return;
        }

        // Item Prefab를 활성화한다.
        EnterDungeonFriendItem item = AddEnterDungeonFriendItem();

        if (item == null)
        {
            return;
        }

        SocialTask.AccountInfo accountInfo = new SocialTask.AccountInfo();

        accountInfo.nickName = Singleton<UIStringMng>.Instance.GetString(7843);
        accountInfo.accountUniqueID = Singleton<PmNetworkManager>.Instance.AccountUnique;

        SocialTask.CharacterInfo charInfo = new SocialTask.CharacterInfo();
        charInfo.characterUniqueID  = -10000-id;
        charInfo.classID            = (byte)( ((id-1)%4)+1 );
        charInfo.level              = 1;
        charInfo.firstSkillID       = 0;

        accountInfo.listCharInfo.Add(charInfo);
        accountInfo.completeCharInfo = true;
        accountInfo.type = SocialTask.SocialType.None;

        item.SetInfo(accountInfo);

        item.name = item.PartyCheck ? string.Format("A_{0:D10}",accountInfo.accountUniqueID) : string.Format("B_{0:D10}",accountInfo.accountUniqueID);
        item.onSelectItemEventString = "OnSelectFriend";
        item.onUnselectItemEventString = "OnUnSelectFriend";
        
    }

    /// <summary>
    /// Instantiates the row prefab under the grid and returns its EnterDungeonFriendItem, or null
    /// with a warning. An object without that component is destroyed so no empty row is left.
    /// </summary>
    EnterDungeonFriendItem AddEnterDungeonFriendItem()
    {
        GameObject go = DnGUITools.AddChildItem(m_grid.gameObject, m_goFriendItemObj);
        if (null == go)
        {
            Debug.LogWarning("Failed!! FriendItemObject == null!!");
            return null;
        }

        // Item Prefab를 활성화한다.
        EnterDungeonFriendItem item = SundriesFunc.GetComponent<EnterDungeonFriendItem>(go);
        if (null == item)
        {
            Object.Destroy(go);
            Debug.LogWarning("Failed!! EnterDungeonFriendItem == null!!");
            return null;
        }

        return item;
    }

    /// <summary>
    /// Shows or hides the whole window and adds or removes the five message listeners as matching
    /// pairs.
    /// </summary>
    void SetActive(bool isActive)
    {
        gameObject.SetActiveRecursively(isActive);

        if (isActive == true)
        {
            EtMessenger.AddListener("OnUpdateFriendItemList", OnUpdateFriendItemList);
            EtMessenger.AddListener("OnUpdateRecommendItemList", OnUpdateRecommendItemList);

            EtMessenger<DnActorBaseNet>.AddListener("Add Party Member", OnAddPartyMember);

            EtMessenger<EnterDungeonFriendItem>.AddListener("OnSelectFriend", OnSelectFriend);
            EtMessenger<EnterDungeonFriendItem>.AddListener("OnUnSelectFriend", OnUnselectFriend);

        }
        else
        {
            EtMessenger.RemoveListener("OnUpdateFriendItemList", OnUpdateFriendItemList);
            EtMessenger.RemoveListener("OnUpdateRecommendItemList", OnUpdateRecommendItemList);

            EtMessenger<DnActorBaseNet>.RemoveListener("Add Party Member", OnAddPartyMember);

            EtMessenger<EnterDungeonFriendItem>.RemoveListener("OnSelectFriend", OnSelectFriend);
            EtMessenger<EnterDungeonFriendItem>.RemoveListener("OnUnSelectFriend", OnUnselectFriend);
        }
    }

    /// <summary>
    /// Hides the window and removes its listeners, then clears all rows.
    /// </summary>
    public void OnClose()
    {
        SetActive(false);

        ClearList();
    }

    /// <summary>
    /// Calls Clear on each live row, empties itemList and refreshes the grid panel.
    /// </summary>
    private void ClearList()
    {
        foreach (EnterDungeonFriendItem item in itemList)
        {
            if (item != null)
            {
                item.Clear();
            }
        }

        itemList.Clear();

        SundriesFunc.RefreshGridPanel(m_grid, string.Empty, true, true);
        
    }

    /// <summary>
    /// item must not be null. Unhighlights the previous row and highlights this one, then refreshes
    /// the equipment panel and the level, class, icon and index labels.
    /// </summary>
    public void SelectCharacter(EnterDungeonFriendItem item)
    {
        if (m_SelectItem != null)
        {
            m_SelectItem.SetSelect(false);
        }

        m_SelectItem = item;

        m_SelectItem.SetSelect(true);

        SetEquipUI();
        SetCharInfo();
    }

    void SetEquipUI()
    {
        // A row with no actor hides the equipment panel.
        if (m_SelectItem.Actor == null)
        {
            m_EquipInfoParentUI.gameObject.SetActive(false);
        }
        else
        {
            m_EquipInfoParentUI.gameObject.SetActive(true);
            m_EquipInfoParentUI.SetActor(m_SelectItem.Actor);
        }
        
    }

    /// <summary>
    /// Reads the character at accountInfo.currentCharacterIndex and does nothing if that index is
    /// outside listCharInfo. The class id is cast to ActorType for the name and icon. The index
    /// label shows the 1-based position of that character in the player's own list, so the third
    /// character shows "3". For a character not in that list, the label is left unchanged.
    /// </summary>
    void SetCharInfo()
    {
        DnActor act = m_SelectItem.Actor;

        SocialTask.AccountInfo accountInfo = m_SelectItem.accountInfo;

        if (accountInfo != null && accountInfo.currentCharacterIndex >= 0 && accountInfo.currentCharacterIndex < accountInfo.listCharInfo.Count)
        {
            SocialTask.CharacterInfo charInfo = accountInfo.listCharInfo[accountInfo.currentCharacterIndex];

            if (charInfo != null)
            {
                CharLv_Label.text = string.Format("Lv. {0}", charInfo.level);
                CharClass_Label.text = DnGameAttribute.ActorType2String((DnActorState.ActorType)charInfo.classID);
                CharIcon_Sprite.spriteName = DnGameAttribute.ActorType2ImageString((DnActorState.ActorType)charInfo.classID);

                for (int iCnt = 0; iCnt < Task<PlayerTask>.Instance.listCharacters.Count; ++iCnt)
                {
                    if (charInfo.characterUniqueID == Task<PlayerTask>.Instance.listCharacters[iCnt].CharacterUnique)
                    {
                        CharIndex_Label.text = (iCnt + 1).ToString();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// For slot 0 it first sends a request to make the selected row's character the current one. It
    /// then runs SCB and closes only if SCB returns true. With no SCB, the window stays open.
    /// </summary>
    public void OnSelect()
    {
        if (m_nSlotIndex == 0)
        {
            DnReqCharChangeCurrentChar kReq = new DnReqCharChangeCurrentChar();
            kReq.m_nChangeCharacterUnique = m_SelectItem.RepresentCharacterUniqueID;
            Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR, kReq);
        }

        if (SCB == null)
        {
            return;
        }

        if (true == SCB())
        {
            OnClose();
        }
    }

    /// <summary>
    /// Steps the slot by +1 through SlotSCB and refreshes the labels when it reports success.
    /// </summary>
    void OnSelectRightIndex()
    {
        if (SlotSCB(1))
        {
            SetCharInfo();
        }
    }

    /// <summary>
    /// Steps the slot by -1 through SlotSCB and refreshes the labels when it reports success.
    /// </summary>
    void OnSelectLeftIndex()
    {
        if (SlotSCB(-1))
        {
            SetCharInfo();
        }
    }

    /// <summary>
    /// Handles "Add Party Member". When the character belongs to a known social account, the first
    /// row for that account gets a village actor built from the received data and is selected.
    /// Otherwise, if it is one of the player's own characters, the row with that character id is
    /// selected, using the existing scene actor when one is found.
    /// </summary>
    void OnAddPartyMember(DnActorBaseNet actorBase)
    {
        SocialTask.AccountInfo accountInfo = Task<SocialTask>.Instance.FindAccountInfoFromCharacterUnique(actorBase.CharacterUnique);
        if (accountInfo != null)
        {
            foreach (EnterDungeonFriendItem item in itemList)
            {
                if (item == null) continue;

                if (item.accountInfo.accountUniqueID == accountInfo.accountUniqueID)
                {
                    item.SetActor(actorBase.MakeActor(EtActionBase.USE_ELENEMT.Village));
                    SelectCharacter(item);
                    break;
                }
            }
        }
        else if (Task<PlayerTask>.Instance.GetActorBaseNet(actorBase.CharacterUnique) != null)
        {
            foreach (EnterDungeonFriendItem item in itemList)
            {
                if (item == null) continue;

                if (item.RepresentCharacterUniqueID == actorBase.CharacterUnique)
                {
                    // 서버에서 받은 데이터는 island에 셋팅이 안되어 있으므로 island의 것을 그대로 사용한다.
                    DnActor actor = CSmartList<DnActor>.FindFromUniqueID(actorBase.CharacterUnique) as DnActor;
                    if (actor != null)
                    {
                        item.SetActor(actor);
                    }
                    
                    SelectCharacter(item);
                    break;
                }
            }
        }
    }

    void OnAddRelayMember(DnActorBaseNet actorBase)
    {
    }

    /// <summary>
    /// Grid comparator. Rows in the party sort first, then relay rows, then the smaller remaining
    /// partyTime (a time already reached counts as 0), then rows of the player's own account, then
    /// nicknames in string order. Missing transforms or components compare as equal. For example,
    /// two rows with partyTime 0 and 500 while NowDiffSeconds is 300 compare as 0 against 500, so
    /// the first sorts earlier.
    /// </summary>
    int SortTable(Transform tA, Transform tB)
    {
        if (tA == null || tB == null)
        {
            return 0;
        }

        EnterDungeonFriendItem retA = tA.GetComponent<EnterDungeonFriendItem>();
        EnterDungeonFriendItem retB = tB.GetComponent<EnterDungeonFriendItem>();
        if (retA == null || retB == null)
        {
            return 0;
        }

        if( retA.PartyCheck && !retB.PartyCheck )
        {
            return -1;
        }
        else if( !retA.PartyCheck && retB.PartyCheck )
        {
            return 1;
        }

        if (retA.RelayCheck && !retB.RelayCheck)
        {
            return -1;
        }
        else if (!retA.RelayCheck && retB.RelayCheck)
        {
            return 1;
        }

        int diffA = (Singleton<PmNetworkManager>.Instance.NowDiffSeconds() >= retA.accountInfo.partyTime) ? 0 : retA.accountInfo.partyTime;
        int diffB = (Singleton<PmNetworkManager>.Instance.NowDiffSeconds() >= retB.accountInfo.partyTime) ? 0 : retB.accountInfo.partyTime;
        if (diffA < diffB)
        {
            return -1;
        }
        else if (diffA > diffB)
        {
            return 1;
        }

        // partyTime이 같으면
        if (retA.accountInfo.accountUniqueID == Singleton<PmNetworkManager>.Instance.AccountUnique
            && retB.accountInfo.accountUniqueID != Singleton<PmNetworkManager>.Instance.AccountUnique)
        {
            return -1;
        }
        else if (retA.accountInfo.accountUniqueID != Singleton<PmNetworkManager>.Instance.AccountUnique
            && retB.accountInfo.accountUniqueID == Singleton<PmNetworkManager>.Instance.AccountUnique)
        {
            return 1;
        }

        // 닉네임으로 정렬
        return string.Compare(retA.accountInfo.nickName, retB.accountInfo.nickName);
    }

    /// <summary>
    /// Rebuilds the rows for the type the window was opened with.
    /// </summary>
    void RefreshPartyList()
    {
        StartCoroutine(OnUpdatePartyList(m_eOpenSocialType));
    }

    /// <summary>
    /// Enables the select button only when the row's account and character are in neither the party
    /// nor the relay, and its partyTime is 0 or already reached. It then requests that character.
    /// </summary>
    void OnSelectFriend(EnterDungeonFriendItem friendItem)
    {
        if (friendItem.accountInfo != null)
        {
            SocialTask.AccountInfo accountInfo = friendItem.accountInfo;
            m_CharSelectBtn.enabled = !Task<PartyTask>.Instance.IsPartyMember(accountInfo.accountUniqueID, friendItem.RepresentCharacterUniqueID, true)
                && !Task<PartyTask>.Instance.IsPartyMember(accountInfo.accountUniqueID, friendItem.RepresentCharacterUniqueID, false)
                && (Singleton<PmNetworkManager>.Instance.NowDiffSeconds() >= accountInfo.partyTime || accountInfo.partyTime == 0);
            RequestCharacterInfo(friendItem);
        }
        else
        {
            Debug.Log("EnterDungeonPartyUI OnSelectFriend : friendItem.accountInfo is null");
        }
    }

    /// <summary>
    /// A null row is ignored. A character with no social account is looked up among scene actors
    /// and selected at once if found. Otherwise a CHAR_INFO request is sent for the row's account
    /// and character, and the row is not selected here. OnAddPartyMember selects it when an "Add
    /// Party Member" message for that character arrives.
    /// </summary>
    void RequestCharacterInfo(EnterDungeonFriendItem friendItem)
    {
        if (friendItem == null) return;

        SocialTask.AccountInfo accountInfo = Task<SocialTask>.Instance.FindAccountInfoFromCharacterUnique(friendItem.RepresentCharacterUniqueID);
        if (accountInfo == null)
        {
            DnActor actor = CSmartList<DnActor>.FindFromUniqueID(friendItem.RepresentCharacterUniqueID) as DnActor;
            if (actor)
            {
                friendItem.SetActor(actor);
                SelectCharacter(friendItem);
            }
        }
        else
        {
            SocialTask.AccountInfo targetInfo = friendItem.accountInfo;

            DnReqCharInfo kReqCharInfo = new DnReqCharInfo();
            kReqCharInfo.m_nAccountUnique = targetInfo.accountUniqueID;
            kReqCharInfo.m_nCharacterUnique = friendItem.RepresentCharacterUniqueID;
            kReqCharInfo.m_nParseMODE = 8;
            Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHAR_INFO, kReqCharInfo);

            Task<DungeonTask>.Instance.RE_ENTER_DUNGEON = false;
        }
    }

    /// <summary>
    /// Requests character info for adding to the party or the relay, chosen by mCurPartyType.
    /// Nothing is sent if the character is already in that roster or the roster is full.
    /// </summary>
    void SendPartyInfo(EnterDungeonFriendItem friendItem)
    {
        if (friendItem.accountInfo != null)
        {
            SocialTask.AccountInfo accountInfo = friendItem.accountInfo;

            bool bSendParty = (mCurPartyType == PARTY_TYPE.Party);
            if (Task<PartyTask>.Instance.IsPartyMember(accountInfo.accountUniqueID, friendItem.RepresentCharacterUniqueID, bSendParty))
            {
                return;
            }

            if ((bSendParty && Task<PartyTask>.Instance.IsPartyFull())
                || (!bSendParty && Task<PartyTask>.Instance.IsRelayFull()))
            {
                return;
            }
            else
            {
                DnReqCharInfo kReqCharInfo = new DnReqCharInfo();
                kReqCharInfo.m_nAccountUnique = accountInfo.accountUniqueID;
                kReqCharInfo.m_nCharacterUnique = friendItem.RepresentCharacterUniqueID;
                kReqCharInfo.m_nParseMODE = 8;
                Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHAR_INFO, kReqCharInfo);

                Task<DungeonTask>.Instance.RE_ENTER_DUNGEON = false;
            }
        }
        else
        {
            Debug.Log("EnterDungeonPartyUI OnSelectFriend : friendItem.accountInfo is null");
        }
    }

    /// <summary>
    /// Clears RE_ENTER_DUNGEON whether or not the row has account info.
    /// </summary>
    public void OnUnselectFriend(EnterDungeonFriendItem friendItem)
    {
        if (friendItem.accountInfo != null)
        {
        }
        else
        {
            Debug.Log("EnterDungeonPartyUI OnUnselectFriend : friendItem.accountInfo is null");
        }

        Task<DungeonTask>.Instance.RE_ENTER_DUNGEON = false;
    }

    public bool IsPartyType()
    {
        return mCurPartyType == PARTY_TYPE.Party;
    }
}
