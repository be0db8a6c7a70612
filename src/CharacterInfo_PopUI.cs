/*
 * Popup showing a character's stats, equipment, costumes and 3D view. SetInfoData shows the
 * request and whisper buttons and fills the display at once when the character is the player's
 * own. It then subscribes SetInfo to the "CHAR_INFO" message and sends a web request. The reply
 * reaches SetInfo, which unsubscribes, finds or builds the actor, sets curActor and curActorBase,
 * then runs CheckIsland and SetDispInfo. Close destroys an actor that is not the player's own,
 * resets own positions, and returns every field and flag to its default.
 */
using UnityEngine;
using A2;

public class CharacterInfo_PopUI : GeneralUI
{
    /// <summary>
    /// When true, Close destroys curActor if it is not one of the player's characters; Close sets
    /// it back to true, so callers must clear it before each opening.
    /// </summary>
    [HideInInspector]
    public bool actorDestroy = true;

    /// <summary>
    /// When true, Close moves the player's own characters back to their village positions outside
    /// Island scenes; Close also resets it to true.
    /// </summary>
    [HideInInspector]
    public bool myCharactorResetPos = true;

    public RenderTextureVeiw    renderTextureVeiw = null;

    public UILabel          userID            = null;
    public UILabel          nickName          = null;
    public UILabel          className         = null;
    public UILabel          level             = null;
    public UILabel          combatPow         = null;

    public UILabel          atk               = null;
    public UILabel          def               = null;
    public UILabel          cir               = null;
    public UILabel          atkSpeed          = null;
    public UILabel          moveSpeed         = null;
    public UILabel          hp                = null;
    public UILabel          mp                = null;

    public GameObject       requestButton     = null;
    public GameObject       whisperButton     = null;
    //-----------------------------------

    public HeroEquipSlot equipSlot;
    public HeroCostumeSlot costumeSlot;

    [HideInInspector]
    public DnActorBaseNet   curActorBase      { private set; get; }
    [HideInInspector]
    public DnActor          curActor          { private set; get; }

    /// <summary>
    /// Account of the shown character, passed along with the friend request; it returns to 0 on
    /// Close.
    /// </summary>
    private long accountUniqueID              = 0;

    /// <summary>
    /// Wisper called using callback
    /// </summary>
    public delegate void OnWhisperDelegate(string nickname);

    private OnWhisperDelegate OnCallbackWhisper = null;

    /// <summary>
    /// Wisper delegate setting
    /// </summary>
    public void SetWhisperDelegate(OnWhisperDelegate func)
    {
        OnCallbackWhisper = func;
    }

    protected override void Awake()
    {
        base.Awake();
        hideInStack = false;
        // Clicks on equipment slots and costume slots both open the item info popup.
        equipSlot.selectSlotCB = OnSelectedEquipSlot;
        costumeSlot.selectSlotCB = OnSelectedEquipSlot;
    }

    void OnEnable()
    {
        // Buttons and slots stay hidden until SetInfoData and SetDispInfo show them.
        requestButton.gameObject.SetActive(false);
        equipSlot.gameObject.SetActive(false);
        costumeSlot.gameObject.SetActive(false);
        whisperButton.gameObject.SetActive(false);
    }
	
	void OnDisable()
	{
        // Unsubscribing on disable stops a late reply from filling a hidden popup.
        if(EtMessenger<DnActorBaseNet>.Contains("CHAR_INFO", SetInfo))
        {
            EtMessenger<DnActorBaseNet>.RemoveListener("CHAR_INFO", SetInfo);
        }
	}

    public enum Where
    {
        Friend = 0,
        Rank,
    }

    public void SetInfoData(long accountID, long characterID, bool isRequestOn = true, bool isWhisperOn = false)
    {
        accountUniqueID = accountID;

        requestButton.gameObject.SetActive(isRequestOn);
        whisperButton.gameObject.SetActive(isWhisperOn);

        // For the player's own character the display is filled right away; the reply to the
        // request below fills it again.
        if(Task<PlayerTask>.Instance.IsMyCharacter(characterID))
        {
            SetInfo(Task<PlayerTask>.Instance.GetActorBaseNet(characterID));
        }

        // The Contains check avoids a second subscription when SetInfoData is called again before
        // a reply.
        if(EtMessenger<DnActorBaseNet>.Contains("CHAR_INFO", SetInfo) == false)
        {
            EtMessenger<DnActorBaseNet>.AddListener("CHAR_INFO", SetInfo);    
        }

        DnReqCharInfo dnReq = new DnReqCharInfo(accountID, characterID);
        dnReq.m_nParseMODE = 3;

        Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHAR_INFO, new object[]{dnReq});
    }

    /// <summary>
    /// curActorBase is looked up only in the altarofdragon scene, among own characters or the
    /// altar's enemy list; elsewhere, or when no entry is found, it is null, which blanks the user
    /// ID, class and level.
    /// </summary>
    public void SetInfo(DnActor actor)
    {
        // The method group resolves to the DnActorBaseNet overload, the one registered as
        // listener.
        if(EtMessenger<DnActorBaseNet>.Contains("CHAR_INFO", SetInfo))
        {
            EtMessenger<DnActorBaseNet>.RemoveListener("CHAR_INFO", SetInfo);
        }
        
        if(actor == null)
        {
            OnClose();
            return;
        }

        if(DnMainFrame.sceneType == DnMainFrame.SceneType.altarofdragon)
        {
            if(Task<PlayerTask>.Instance.IsMyCharacter(actor.UniqueID))
            {
                curActorBase = Task<PlayerTask>.Instance.listCharacters.Find(x => x.CharacterUnique == actor.UniqueID);
            }
            else
            {
                curActorBase = Task<AltarOfDragonTask>.Instance.enemyActorBaseList.Find(x => x.CharacterUnique == actor.UniqueID);
            }
        }
        else
        {
            curActorBase = null;
        }
        curActor = actor;
        
        CheckIsland();
        SetDispInfo();
    }

    public void SetInfo(DnActorBaseNet actorBase)
    {
        if(EtMessenger<DnActorBaseNet>.Contains("CHAR_INFO", SetInfo))
        {
            EtMessenger<DnActorBaseNet>.RemoveListener("CHAR_INFO", SetInfo);
        }

        if(actorBase == null)
        {
            OnClose();
            return;
        }

        // An actor already in the scene is reused; otherwise one is built from the network data,
        // and Close later destroys it if it is not the player's own and actorDestroy is true.
        DnActor actor = CSmartList<DnActor>.FindFromUniqueID(actorBase.CharacterUnique);

        if(null == actor)
        {
            actor = actorBase.MakeActor(EtActionBase.USE_ELENEMT.Village, false, false, true);
        }

        // If building also fails, the popup closes instead of showing partial data.
        if(actor == null)
        {
            OnClose();
            return;
        }

        curActorBase = actorBase;
        curActor = actor;

        CheckIsland();
        SetDispInfo();
    }

    /// <summary>
    /// In Island scenes both the actor's character controller and the shared controller are
    /// disabled; nothing in this class turns them back on.
    /// </summary>
    public void CheckIsland()
    {
        if(DnMainFrame.sceneType == DnMainFrame.SceneType.Island)
        {
            if(curActor.GetComponentInChildren<CharacterController>())
            {
                curActor.GetComponentInChildren<CharacterController>().enabled = false;
            }

            if(ControllerHelper.Instance != null)
            {
                ControllerHelper.Instance.EnableController(false);
            }
        }
    }

    // 새로만든 캐릭터 윈도우에서 정보를 세팅하였음.
    void SetDispInfo()
    {
        equipSlot.gameObject.SetActive(true);
        costumeSlot.gameObject.SetActive(true);

        equipSlot.Disp(curActor);
        costumeSlot.Disp(curActor);

        renderTextureVeiw.SetRenderTarget(curActor.gameObject, null);

        // Attack shows the state's mean damage; the other stats are shown as stored.
        atk.text         = curActor.State.GetMeanDamage().ToString();
        def.text         = curActor.State.defence.ToString();
        cir.text        = curActor.State.critical.ToString();
        atkSpeed.text    = curActor.State.attackActionSpeed.ToString();
        moveSpeed.text   = curActor.State.moveSpeed.ToString();
        hp.text = curActor.State.MaxHP.ToString();
        mp.text = curActor.State.MaxMP.ToString();

        nickName.text    = curActor.CharNickName;

        SetDetailInfo();
    }

    void SetDetailInfo()
    {
        if(curActorBase != null)
        {
            // Account nickname; OnWhisperClick passes this label's text, so a whisper gets an
            // empty name when curActorBase is null.
            userID.text    = curActorBase.AccountNickname;
            className.text = DnGameAttribute.ActorType2String((DnActorState.ActorType)curActorBase.ClassID);
            level.text     = curActorBase.Level.ToString();
        }
        else
        {
            userID.text = string.Empty;
            className.text = string.Empty;
            level.text = string.Empty;
        }
        // Battle power is shown even without curActorBase.
        combatPow.text = curActor.BattlePoint.ToString();
    }

    void OnWhisperClick()
    {
        if(OnCallbackWhisper != null)
        {
            OnCallbackWhisper(userID.text);
        }
        OnClose();
    }

    void OnRequestClick()
    {
        // Requests need curActorBase for the nickname shown in the prompt.
        if(curActorBase == null)
        {
            return;
        }

        // At or above the follow limit, only a notice is shown.
        if (Task<SocialTask>.Instance.GetCurrentCount(SocialTask.SocialType.Following) >= Task<SocialTask>.Instance.MAX_FRIEND_COUNT)
        {
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8886));
            return;            
        }

        // accountUniqueID travels as the message box parameter and is cast back to long in the
        // callback.
        MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6754), string.Format(Singleton<UIStringMng>.Instance.GetString(6898), curActorBase.AccountNickname), MessageBoxUI.MessageBoxType.OK_CANCEL, MessageBoxAddFriendCallBack, accountUniqueID);
    }

    private void MessageBoxAddFriendCallBack(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
    {
        if (eReturnType == MessageBoxUI.MessageBoxReturnType.OK)
        {
            Task<SocialTask>.Instance.RequestAddFriend((long)objParam, "OnUpdateFollower");
            // Hidden after OK so the same request is not sent twice from this popup.
            requestButton.gameObject.SetActive(false);
        }
    }

    void OnSelectedEquipSlot(ItemObject_Mini io)
    {        
        ItemInfoPopUI itemInfoUi = MonoSingleton<UIManager>.instance.OpenUI(UIList.ItemInfoPopUI) as ItemInfoPopUI;
        // The selected item is shown with curActor passed along.
        itemInfoUi.SetItemAuto(io.item, ItemInfoPopUI.WhereOpen.Default, curActor);
    }

    void OnClickClose()
    {
        OnClose();
    }

    protected override void Close()
    {
        // The actor is destroyed while curActor is still set, before the fields are cleared below.
        if(actorDestroy && curActor != null && Task<PlayerTask>.Instance.IsMyCharacter(curActor.UniqueID) == false)
        {
            DestroyImmediate(curActor.gameObject);
        }

        if(curActor != null && Task<PlayerTask>.Instance.IsMyCharacter(curActor.UniqueID) && myCharactorResetPos && DnMainFrame.sceneType != DnMainFrame.SceneType.Island)
        {
            Task<PlayerTask>.Instance.ResetPosAllMyCharacter(DnVillageFrame.lstPlayerPosition.ToArray());
        }

        curActor          = null;
        curActorBase      = null;
        accountUniqueID   = 0;
        // Flags return to true so each opening starts with the default cleanup.
        actorDestroy = true;
        myCharactorResetPos = true;

        base.Close();
    }
}
