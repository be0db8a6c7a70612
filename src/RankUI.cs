/*
 * Drives the lobby ranking screen, where each tab shows one ranking type and selecting a row shows
 * that player's character and equipment. Picking a tab through SetRankType sends a paged ranking
 * request and blocks further tab changes until OnRecvRankingList arrives and hands the list to
 * LoadRankSlot. Selecting a row sends a character-info request; RecvRankCharaterInfo then shows
 * the matching actor, which comes from the live actor list or from a local cache of built actors.
 * On disable, the player's own characters get back their "player" layer and every cached actor is
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankUI : LobbyMenuUI
{
    private static RankUI m_Instance;

    public static string _MY_NAME = "RankUI";

    public static bool _IS_INSTANCED { get { return m_Instance != null; } }
    /// <summary>
    /// Asks UIMng to load the UI named _MY_NAME when no instance exists yet; m_Instance is only set
    /// in Awake, so this returns null if that load creates no RankUI.
    /// </summary>
    public static RankUI Instance
    {
        get
        {
            if(m_Instance == null && Singleton<UIMng>.Instance != null){
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }

            return m_Instance;
        }
    }

    public eRANK_TYPE rankType { get; private set; }

    [SerializeField]
    private GameObject equipInfoParent;
    private EquipInfoParentUI equipInfoParentUI;
    private RankTab[] rankTabs;
    private LoadRankSlot loadRankSlot;
    /// <summary>
    /// Actors built here for other players' characters, keyed by character unique ID so that
    /// selecting the same character again reuses its actor; all of them are destroyed in
    /// ActorDicClear.
    /// </summary>
    private Dictionary<long, DnActor> actorDic = new Dictionary<long, DnActor>();
    private DnActor actor;
    private UILabel rankResetDesLabel;

    [SerializeField]
    private RankDragItem rankDragItem;
    [SerializeField]
    private GameObject shortCutBtn;
    [SerializeField]
    private UILabel shortCutBtnLabel;
    
    protected override void Awake()
    {
        base.Awake();

        m_Instance = this;

        // Overwrites the serialized reference with the child named "_EquipInfoParent", which also
        // becomes the parent of the instantiated equipment panel below.
        equipInfoParent = SundriesFunc.FindChildObject(gameObject, "_EquipInfoParent");
        equipInfoParentUI = SundriesFunc.LoadAndInstantiateUI("UI/EquipInfoParentUI", "CharSelectEquipInfo", equipInfoParent, string.Empty, new Vector3(0f, 0f, -5f)).GetComponent<EquipInfoParentUI>();

        rankResetDesLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "RankResetDesLabel", false);

        // Indexed by the byte value of eRANK_TYPE; a tab whose child "RankTab_<enum name>" (for
        // example "RankTab_PVP_TAGMATCH") can't be found is left null, and SetTabs skips it.
        rankTabs = new RankTab[(byte)eRANK_TYPE.MAX_TYPE];

        GameObject tabRoot = SundriesFunc.FindChildObject(gameObject, "Tabs");
        for(eRANK_TYPE type = eRANK_TYPE.CHARACTER_POINT_TOTAL; type < eRANK_TYPE.MAX_TYPE; ++type)
        {
            rankTabs[(byte)type] = SundriesFunc.GetComponentInChildren<RankTab>(tabRoot, string.Format("RankTab_{0}", type.ToString()), false);
        }

        loadRankSlot = SundriesFunc.GetComponent<LoadRankSlot>(gameObject);


        shortCutBtn = SundriesFunc.FindChildObject(gameObject, "Button_ShortCut");
        shortCutBtnLabel = SundriesFunc.GetComponentInChildren<UILabel>(shortCutBtn, "Label", false);

        isRequestingRankingInfo = false;
    }

    void OnEnable()
    {
        EtMessenger<DnResSearchRankingList>.AddListener("OnRecvRankingList", OnRecvRankingList);
        EtMessenger<DnActorBaseNet>.AddListener("RecvRankCharaterInfo", RecvRankCharaterInfo);
    }

    /// <summary>
    /// Besides unhooking the messages, puts the player's own characters back on their layer and
    /// destroys the actors built for other players, so nothing built here outlives the screen.
    /// </summary>
    void OnDisable()
    {
        EtMessenger<DnResSearchRankingList>.RemoveListener("OnRecvRankingList", OnRecvRankingList);
        EtMessenger<DnActorBaseNet>.RemoveListener("RecvRankCharaterInfo", RecvRankCharaterInfo);

        ResetMyActor();
        ActorDicClear();
    }

    void Init()
    {
        // Resetting to NONE keeps SetRankType from returning early when the world dungeon tab was
        // already the current type, and from deselecting a tab that may no longer be shown.
        rankType = eRANK_TYPE.NONE;
        actor = null;

        SetTabs();

        RankTab tab = rankTabs[(int)eRANK_TYPE.DUNGEON_CLEAR_RANK_WORLD];
        tab.SetSelect(true);
        SetRankType(tab.rankType);

        equipInfoParent.gameObject.SetActiveRecursively(false);
    }

    void SetTabs()
    {
        for(eRANK_TYPE type = eRANK_TYPE.CHARACTER_POINT_TOTAL; type < eRANK_TYPE.MAX_TYPE; ++type)
        {
            if (rankTabs[(byte)type] != null)
            {
                rankTabs[(byte)type].Init(type);
            }
        }
    }

    public override void Open()
    {
        base.Open();
        SetActive(true);
        Init();
   }

    /// <summary>
    /// Ignores a repeat of the current type and any change while a ranking request is pending.
    /// Otherwise it deselects the old tab, selects the new one, clears the slot list and requests
    /// page 1.
    /// </summary>
    public void SetRankType(eRANK_TYPE getRankType)
    {
        if(rankType == getRankType || isRequestingRankingInfo)
            return;

        if(rankType != eRANK_TYPE.NONE){
            rankTabs[(int)rankType].SetSelect(false);
        }

        rankType = getRankType;

        rankTabs[(int)rankType].SetSelect(true);

        loadRankSlot.Init();
        ReqRankingInfo(1);

        SetRankResetDes();
        SetShortCutBtn();
    }

    void SetRankResetDes()
    {
        if(rankType == eRANK_TYPE.PVP_TAGMATCH){
            rankResetDesLabel.text = Singleton<UIStringMng>.Instance.GetString(10423);
            rankResetDesLabel.enabled = true;
        }
        else{
            rankResetDesLabel.enabled = false;
        }
    }

    /// <summary>
    /// Only CHARACTER_POINT_TOTAL shows the shortcut button; PVP_TAGMATCH hides it but still sets
    /// its label, and any other type leaves the button as it was with an empty label.
    /// </summary>
    void SetShortCutBtn()
    {
        string btnText = string.Empty;
        switch(rankType){
        case eRANK_TYPE.CHARACTER_POINT_TOTAL:
            shortCutBtn.SetActive(true);

            btnText = Singleton<UIStringMng>.Instance.GetString(11484);

            break;

        case eRANK_TYPE.PVP_TAGMATCH:
            shortCutBtn.SetActive(false);

            btnText = Singleton<UIStringMng>.Instance.GetString(5541);

            break;
        }
        shortCutBtnLabel.text = btnText;
    }

    /// <summary>
    /// Set by ReqRankingInfo and cleared only by OnRecvRankingList; while it is true, SetRankType
    /// refuses tab changes.
    /// </summary>
    public bool isRequestingRankingInfo;
    public void ReqRankingInfo(int page)
    {

        isRequestingRankingInfo = true;
        Task<RankingTask>.Instance.RequestRankingList(rankType, page);
    }

    void OnRecvRankingList(DnResSearchRankingList rankingList)
    {
        isRequestingRankingInfo = false;

        loadRankSlot.RankingListSetting(rankingList);
    }


    public string RankTypeSpriteName()
    {
        return Task<RankingTask>.Instance.GetRankTypeSpriteName(rankType, true);
    }

    public override void Close()
    {
        base.Close();
        SetActive(false);
    }

    void SetActive(bool isActive)
    {
        gameObject.SetActiveRecursively(isActive);
    }

    
    /// <summary>
    /// Shows or hides the equipment panel; the actor is passed to it only when a rank is present
    /// and the character has changed, so a hide or an unchanged selection keeps the panel's current
    /// actor.
    /// </summary>
    public void SetEquipInfo(bool isHaveRank, bool isCharacterChange = false){
        equipInfoParent.gameObject.SetActiveRecursively(isHaveRank);

        if(isCharacterChange == false || isHaveRank == false){
            return;
        }


        equipInfoParentUI.SetActor(actor);
    }

    /// <summary>
    /// Deselects the earlier row before storing the new one, then sends a character-info request
    /// built from the row's account and character IDs.
    /// </summary>
    public void SelectRankItem(RankDragItem item){
        if(null != rankDragItem){
            rankDragItem.SetSelect(false);
        }
        rankDragItem = item;
        
        DnReqCharInfo info = new DnReqCharInfo(rankDragItem.GetAcountUniqueID(), rankDragItem.GetCharacterUnique());
        info.m_nParseMODE = (int)DnReqCharInfo.eReqType.eRT_CHARSELECT;
        Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHAR_INFO, info);
    }

    /// <summary>
    /// Hides the earlier actor unless it belongs to the player, shows the found actor at scale 1.2
    /// on the "gui" layer, and for someone else's character also restores the player's own
    /// characters and moves the actor to its fixed display position and rotation.
    /// </summary>
    public void RecvRankCharaterInfo(DnActorBaseNet getActorBaseNet){ 

        if(null != actor && Task<PlayerTask>.Instance.IsMyCharacter(actor.UniqueID) == false){
            actor.SetVisible(false);
        }
        actor = FindActor(getActorBaseNet);
        actor.SetVisible(true);

        SundriesFunc.ChangeLayer(actor.gameObject, "gui", null);
        actor.trans.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        if(Task<PlayerTask>.Instance.IsMyCharacter(getActorBaseNet.CharacterUnique) == false){
            //다른캐릭터면 내캐릭터 원복
            ResetMyActor();
            actor.trans.localPosition = new Vector3(1500f, 1500f, 1f);
            actor.trans.localRotation = Quaternion.Euler( new Vector3(0f,  112.7f, 0f));
        }

        SetEquipInfo(true, true);
    }

    /// <summary>
    /// Looks the character up among live actors first, then in actorDic, and only builds a new
    /// actor when both miss; a built actor is cached so later selections of that character reuse
    /// it.
    /// </summary>
    DnActor FindActor(DnActorBaseNet getActorBaseNet){
        DnActor findDnActor = CSmartList<DnActor>.FindFromUniqueID(getActorBaseNet.CharacterUnique);
        if(null == findDnActor){

            if(actorDic.ContainsKey(getActorBaseNet.CharacterUnique)){
                findDnActor = actorDic[getActorBaseNet.CharacterUnique];
            }
            else{
                findDnActor = getActorBaseNet.MakeActor(EtActionBase.USE_ELENEMT.Village, false, false, true);
                actorDic.Add(getActorBaseNet.CharacterUnique, findDnActor);
            }
        }

        return findDnActor;
    }

    /// <summary>
    /// Destroys each cached actor's game object before clearing the map, so the dictionary never
    /// keeps entries for destroyed objects.
    /// </summary>
    void ActorDicClear(){
        if(actorDic.Count == 0){ return; }
        foreach(KeyValuePair<long, DnActor> pair in actorDic){
            Destroy(pair.Value.gameObject);
        }
        actorDic.Clear();
    }

    /// <summary>
    /// For each of the player's characters that exists as a live actor, puts it back on the
    /// "player" layer; only the local actor also gets its scale reset to 1.2.
    /// </summary>
    void ResetMyActor(){
        List<DnActorBaseNet> actorList = Task<PlayerTask>.Instance.listCharacters;
        for(int i = 0; i < actorList.Count; ++i){
            DnActor setActor = CSmartList<DnActor>.FindFromUniqueID(actorList[i].CharacterUnique);
            if(null == setActor){ continue; }


            if( (setActor == DnActor.s_LocalActor && setActor.gameObject != null) )
                setActor.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            SundriesFunc.ChangeLayer(setActor.gameObject, "player", null);
        }
    }


    //ShortCut
    void OnShortCut(){
        bool isGoShop = false;
        switch(rankType){
        case eRANK_TYPE.CHARACTER_POINT_TOTAL:
            isGoShop = GoShop(CashStoreUI.StoreItemUIType.RandomMarket, eMAIN_CATEGORY_TYPE.RANDOM);
            break;

        case eRANK_TYPE.PVP_TAGMATCH:
            isGoShop = GoPvp();
            break;
        }

        if(isGoShop){
            SetActive(false);
        }
        else{
            Debug.LogWarning("fail OnShortCut! rankType = " + rankType);
        }
    }

    /// <summary>
    /// With no explicit purchase category, the shop opens on DRAGONSTONE; it returns false only
    /// when no ShopUI instance exists.
    /// </summary>
    bool GoShop(CashStoreUI.StoreItemUIType uiType, eMAIN_CATEGORY_TYPE categoryType, ePURCHASE_CATEGORY_TYPE category = ePURCHASE_CATEGORY_TYPE.NONE){
        if(ShopUI.Instance == null){
            return false;
        }

        if(category == ePURCHASE_CATEGORY_TYPE.NONE){
            ShopUI.Instance.Open(uiType, categoryType, ePURCHASE_CATEGORY_TYPE.DRAGONSTONE);
        }
        else{
            ShopUI.Instance.Open(uiType, categoryType, category);
        }

        return true;
    }

    bool GoDungeon(){
        if(EnterDungeonWorldUINew.Instance == null){
            return false;
        }

        EnterDungeonWorldUINew.Instance.Open();
        return true;
    }

    bool GoPvp(){
        return true;
    }

    bool GoRaid()
    {
        if (EnterRaidSelectUIRE.Instance == null)
        {
            return false;
        }

        List<ITableHeader> headerList = Singleton<DnTableMng>.Instance.Value2ItemList<int>("dungeonset", "_DungeonType", (int)DungeonTask.eDungeonType.Raid, false, false);
        THdungeonset dungeonSet = headerList[0] as THdungeonset;
        bool isEnterable = Task<DungeonTask>.Instance.CanEnterStage(dungeonSet.TableID);
        
        if (isEnterable)
        {
            MonoSingleton<UIManager>.instance.OpenUI(UIList.EnterRaidSelectUIRE);
        }
        else
        {
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(11514));
        }

        return true;
    }



    //Friend
    void OnRequestFriend(){
        if(null == rankDragItem){ return; }
        if(rankDragItem.rankInfo.m_nAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique){
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(12040));
            return;
        }

        if(Task<SocialTask>.Instance.IsMyFreind(rankDragItem.rankInfo.m_nAccountUnique)){
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(11203));
            return;
        }

        if(Task<SocialTask>.Instance.GetCurrentCount(SocialTask.SocialType.Following, eSOCIAL_STATE.ALL)
           >= Task<SocialTask>.Instance.MAX_FRIEND_COUNT){
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8886));
            return;
        }

        // The account ID goes through the message box as objParam and MessageBoxAddFriendCallBack
        // casts it back to long.
        MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6754), string.Format(Singleton<UIStringMng>.Instance.GetString(6898),
                                                           NetworkUtility.CharToString(rankDragItem.rankInfo.m_szNickName)), MessageBoxUI.MessageBoxType.OK_CANCEL, MessageBoxAddFriendCallBack, rankDragItem.rankInfo.m_nAccountUnique);
    }

    void MessageBoxAddFriendCallBack(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
    {
        if (eReturnType == MessageBoxUI.MessageBoxReturnType.OK)
        {
            Task<SocialTask>.Instance.RequestAddFriend((long)objParam, null);
        }
    }

    //MyRank
    void ShowMyRanking(){
        if(loadRankSlot.IsHaveMyRank()){
            loadRankSlot.FocusMyRank();
        }
        else{
            loadRankSlot.Init();
            loadRankSlot.SetShowMyRank(true);
            ReqRankingInfo(0);
        }
        
    }

    void ShowFirstPageRanking(){
        loadRankSlot.Init();
        ReqRankingInfo(1);
    }
}
