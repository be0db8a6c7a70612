/*
 * Drives the lobby friend window, which has three tabs: following, followers and recommendations.
 * Each tab handler records `tabType`, swaps the active root and grid through `OpenRootUI`, then
 * asks `SocialTask` for a list and names a messenger event. The matching `OnUpdate*List` listener,
 * registered in `OnEnable`, fills the grid once the request is no longer pending. Selecting a row
 * in `SetInfoData` either reuses a cached `DnActor` or sends a character-info request, and
 * `SetCharacterInfo` caches the actor that comes back before `ShowEquipInfo` displays it. Add and
 * delete requests name "OnFriendListRefresh" so that success refetches the current tab.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

/// <summary>
/// 프렌드 관리
/// </summary>
public class FriendListUI : LobbyMenuUI
{
	private static FriendListUI m_Instance = null;

	/// <summary>
	/// Lazily asks `UIMng` to load the deactivated UI when no instance exists. `m_Instance` is only
	/// set in `Awake`, so this can still return null if loading did not run `Awake`.
	/// </summary>
	public static FriendListUI Instance
	{
		get
		{
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }
            return m_Instance;
        }
	}
	public static bool _IS_INSTANCED
    {
        get { return (m_Instance != null); }
    }
    public static string _MY_NAME = "FriendListUI";

	/// <summary>
	/// The checkbox that `MessageBoxFollowerCallBack` re-checks when an empty-list message box is
	/// dismissed, which moves the user to another tab.
	/// </summary>
	private UICheckbox m_chkboxPrevChkbox	= null;		// 체크버튼 초기화를 위한 이전 버튼.
	public SocialTask.SocialType tabType = SocialTask.SocialType.Following;
	private UICheckbox m_chkboxFollowing	= null;		// 친구 목록
	private UICheckbox m_chkboxFollower		= null;		// 팔로워 목록
	private UICheckbox m_chkboxRecommend	= null;		// 추천 목록

	private UILabel m_lblFriendCount		= null;		// 친구 수
	private UILabel m_lblFriendDeleteCount	= null;		// 삭제 수

	private FriendBaseRoot				m_goFriendBaseRoot	= null;		// 친구 목록
	private FriendSearchRoot			m_goFriendSearchRoot= null;		// 공유 목록
    private GameObject					m_goFriendItemObj	= null;		// 친구 아이템
    /// <summary>
    /// Reassigned by `OpenRootUI` to the panel and grid of whichever root is shown, so every grid
    /// operation targets the active root.
    /// </summary>
    public	UIDraggablePanel			m_DragPanel			= null;		// 스크롤 패널
	public	UIGrid						m_grid				= null;		// Grid

	public delegate void OnUpdateFriendListHandler();
	public static event OnUpdateFriendListHandler onUpdateFriendListE;

	public enum ROOT_TYPE
	{
		Base,
		Search,
		Max,
	}

	private const string SEARCH_ITEM_NAME	= "0000000";

	/// <summary>
	/// Added to an account ID to name each grid row, so the same account gets distinct names in
	/// different lists. For example, account 42 in the follower list becomes "0001000042".
	/// Following and Search use no offset.
	/// </summary>
	private const long FOLLOWER_OFFSET_INDEX		= 1000000;
	private const long DELETEFRIEND_OFFSET_INDEX	= 2000000;
	private const long ACTIONLOG_OFFSET_INDEX		= 3000000;
	private const long RECOMMEND_OFFSET_INDEX		= 4000000;

	/// <summary>
	/// Friend character actors keyed by character unique ID. They persist across selections until
	/// `OnDisable` destroys them.
	/// </summary>
	private Dictionary<long, DnActor>	mDicFriendActor	= new Dictionary<long, DnActor>();

	private EquipInfoUI mEquipInfo = null;
	/// <summary>
	/// While true, `Update` keeps asking the first row to check itself until `SetInfoData` clears
	/// the flag.
	/// </summary>
	private bool mFirstClickCheck = false;
	private FriendListItem mFirstClickFriend = null;

	private GameObject mFollowerAlarmPoint = null;

	#region Unity
	protected override void Awake()
	{
		// The instance must be assigned before any lookups, because `Instance` callers may run
		// during loading.
		base.Awake();

		// 자신의 인스턴스를 먼저 할당하고
		m_Instance = this;

		// 자신의 내부 인스턴스를 먼저 할당후에 각 멤버변수 초기화 해야합니다.
		m_chkboxFollowing		= SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Checkbox_FriendList",	false);
		m_chkboxFollower		= SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Checkbox_FriendFollower",	false);
		m_chkboxRecommend		= SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Checkbox_FriendRecommend",false);
		m_lblFriendCount		= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_FriendCount",			false);
		m_lblFriendDeleteCount	= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_FriendDeleteCount",	false);
		m_goFriendBaseRoot		= SundriesFunc.GetComponentInChildren<FriendBaseRoot>(gameObject, "_FriendBaseRoot",	false);
		m_goFriendSearchRoot	= SundriesFunc.GetComponentInChildren<FriendSearchRoot>(gameObject, "_FriendSearchRoot",false);
		// The row prefab that `OnUpdateList` instantiates for each account.
		m_goFriendItemObj		= Singleton<EtResMng>.Instance.Load<GameObject>("UI/FriendItem", false);

        mEquipInfo = SundriesFunc.GetComponentInChildren<EquipInfoUI>(gameObject, null, false);
        mFollowerAlarmPoint = SundriesFunc.FindChildObject(gameObject, "FollowerAlarmPoint");
    }

	void OnDestroy()
	{
        m_Instance = null;
	}

    void OnEnable()
    {
        EtMessenger.AddListener("OnUpdateFriendList", OnUpdateFriendList);
        EtMessenger.AddListener("OnUpdateFollowerList", OnUpdateFollowerList);
        EtMessenger.AddListener("OnUpdateRecommendList", OnUpdateRecommendList);
        EtMessenger.AddListener("OnFriendListRefresh", OnFriendListRefresh);
        EtMessenger.AddListener("FriendshipPvP", StartPVP);
    }

    void OnDisable()
    {
        EtMessenger.RemoveListener("OnUpdateFriendList", OnUpdateFriendList);
        EtMessenger.RemoveListener("OnUpdateFollowerList", OnUpdateFollowerList);
        EtMessenger.RemoveListener("OnUpdateRecommendList", OnUpdateRecommendList);
        EtMessenger.RemoveListener("OnFriendListRefresh", OnFriendListRefresh);
        EtMessenger.RemoveListener("FriendshipPvP", StartPVP);

        // Cached actors are destroyed on disable, so reopening the window sends new character-info
        // requests.
        foreach (DnActor kActor in mDicFriendActor.Values)
        {
            if (kActor != null)
            {
                GameObject.Destroy(kActor.gameObject);
            }
        }
        mDicFriendActor.Clear();
    }

	public void OpenUI(bool bOpen)
	{
		// 창 
		if (bOpen == true)
		{
			NGUITools.SetActive(gameObject, true);

            base.Open();

            // Raises the friend cap to the rank-based maximum but never lowers it. With a cap of
            // 30 and a rank value of 40 the cap becomes 40; with a rank value of 20 it stays 30.
            int maxFriendRank = GrowUp.GetMaxValueFromRank(GrowupType.Friend, Task<DungeonTask>.Instance.GetTotalClearRankCount(false));
            if (Task<SocialTask>.Instance.MAX_FRIEND_COUNT < maxFriendRank)
            {
                Task<SocialTask>.Instance.MAX_FRIEND_COUNT = maxFriendRank;
            }

            OpenRootUI(ROOT_TYPE.Base, true);
			
            // Sets the checkbox state and calls the handler directly, so the following list is
            // requested on every open.
            m_chkboxFollowing.isChecked = true;
			OnCheckBoxFollowing(true);

            m_lblFriendDeleteCount.text = string.Format("{0} {1}/{2}", Singleton<UIStringMng>.Instance.GetString(8885), Task<SocialTask>.Instance.FRIEND_DELETE_COUNT, GameModifire.MAX_FRIEND_DELETE_COUNT);
            RefreshFollowerAlarm();


        }
		else // bClose != bOpen. 창 닫기
		{
			Close();
		}
	}

    public override void Close()
    {
        NGUITools.SetActive(gameObject, false);
        base.Close();

        if (HUD_LobbyUI_Bottom._IS_INSTANCED == true)
        {
            HUD_LobbyUI_Bottom.Instance.UpdateNewMark();
        }
    }
    #endregion

    private void Update()
    {
        // Runs only once the first row's character info is complete, which lets the automatic
        // selection wait for data arriving asynchronously.
        if(mFirstClickCheck && mFirstClickFriend != null && mFirstClickFriend.accountInfo.completeCharInfo)
        {
            mFirstClickFriend.m_CheckBox.StartCheck(true);
        }
    }

    public void OnClose()
	{
		Close();
	}

	private void OnCheckBoxFollowing(bool bChecked)
	{
		// 창 체크
		if (bChecked == true)
		{
            tabType = SocialTask.SocialType.Following;
            OpenRootUI(ROOT_TYPE.Base, true);

			// The event name here must match a listener added in `OnEnable`, or the grid is never
			// filled.
			Task<SocialTask>.Instance.RequestSocialList(SocialTask.SocialType.Following, "OnUpdateFriendList", null, true, null);
		}
	}

	private void OnCheckBoxFollower(bool bChecked)
	{
		// 창 체크
		if (bChecked == true)
		{
            tabType = SocialTask.SocialType.Follower;
            OpenRootUI(ROOT_TYPE.Base, true);
			// Follower account data is cleared before the request, unlike the other tabs.
			Task<SocialTask>.Instance.ClearAccountInfo(SocialTask.SocialType.Follower);
			Task<SocialTask>.Instance.RequestSocialList(SocialTask.SocialType.Follower, "OnUpdateFollowerList", null, true, null);
		}
	}

	private void OnCheckBoxRecommend(bool bChecked)
	{
		// 창 체크
		if (bChecked == true)
		{
            tabType = SocialTask.SocialType.Recommend;
            OpenRootUI(ROOT_TYPE.Search, true);
			Task<SocialTask>.Instance.RequestSocialList(SocialTask.SocialType.Recommend, "OnUpdateRecommendList", null, true, null);
		}
	}

	#region Callback.
	private void OnUpdateFriendList()
	{
		// 추천 목록 요청 후에 친구 추천 창이 사라졌다.
		if (Task<SocialTask>.Instance.IsRequestWait(SocialTask.SocialType.Following))
		{
			return;
		}

		// 리스트 갱신.
		OnUpdateList(SocialTask.SocialType.Following);

		m_lblFriendCount.text = string.Format("{0} {1}/{2}", Singleton<UIStringMng>.Instance.GetString(6167), Task<SocialTask>.Instance.GetCurrentCount(SocialTask.SocialType.Following, eSOCIAL_STATE.ALL), Task<SocialTask>.Instance.MAX_FRIEND_COUNT);

        // `UICheckbox.current` is the checkbox most recently toggled, which is normally the tab
        // that was just chosen.
        m_chkboxPrevChkbox = UICheckbox.current;

        var childList = SundriesFunc.GetComponents<FriendListItem>(m_grid.gameObject, false);
        if (0 >= childList.Count)
        {
            // 초기화 작업.
            if ((null == m_chkboxPrevChkbox) || (m_chkboxPrevChkbox == m_chkboxFollowing))
            {
                m_chkboxPrevChkbox = m_chkboxRecommend;
            }
            
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(7564))
                 .SetCallback(MessageBoxFollowerCallBack);
		}
	}

	private void OnUpdateFollowerList()
	{
		if (Task<SocialTask>.Instance.IsRequestWait(SocialTask.SocialType.Follower))
		{
			return;
		}

		// 리스트 갱신.
		OnUpdateList(SocialTask.SocialType.Follower);

		// 팔로워가 없으면. 나 혼자 추천 리스트를 요청해야 된다.
		var childList = SundriesFunc.GetComponents<FriendListItem>(m_grid.gameObject, false);
		if (0 >= childList.Count)
		{
            // Same fallback as the following tab: an empty follower list redirects to
            // recommendations once the message box is closed.
            if ((null == m_chkboxPrevChkbox) || (m_chkboxPrevChkbox == m_chkboxFollower))
            {
                m_chkboxPrevChkbox = m_chkboxRecommend;
            }
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6762))
				 .SetCallback(MessageBoxFollowerCallBack);
		}
		else
		{
            // 팔로워는 친구 수락을 할 수 있으므로. 0번 째 미리 CheckBox를 체크해 주자.
            FriendListItem kItem = childList.First();
            // Follower rows cannot be left unchecked because `optionCanBeNone` is false for this
            // tab, so the first row is checked up front.
            UICheckbox kItemCheckbox = SundriesFunc.GetComponent<UICheckbox>(kItem.gameObject);
            kItemCheckbox.isChecked = true;
            m_chkboxPrevChkbox = UICheckbox.current;
		}

        RefreshFollowerAlarm();
    }

	private void OnUpdateRecommendList()
	{
		// 추천 목록 요청 후에 추천 창이 사라졌다.
		if (Task<SocialTask>.Instance.IsRequestWait(SocialTask.SocialType.Recommend))
		{
			return;
		}

		// 리스트 갱신.
		OnUpdateList(SocialTask.SocialType.Recommend);

        m_chkboxPrevChkbox = UICheckbox.current;
    }

    /// <summary>
    /// 친구목록에 관련된 Refresh 수행시 사용됩니다.
    /// </summary>
	private void OnFriendListRefresh()
	{
        // Re-runs the handler for the current tab, which sends a new list request.
        RefreshFriendItem();

        if (m_goFriendSearchRoot.gameObject.active)
        {
            m_goFriendSearchRoot.DeleteSearchFriendItem();
        }
    }

    private void RefreshFriendItem()
    {
        switch (tabType)
        {
            case SocialTask.SocialType.Follower:
                OnCheckBoxFollower(true);
                break;
            case SocialTask.SocialType.Following:
                OnCheckBoxFollowing(true);
                break;
            case SocialTask.SocialType.Recommend:
                OnCheckBoxRecommend(true);
                break;
        }
    }

    private bool IsExistFriendItem(long accountUnique, SocialTask.SocialType type)
    {
        // Builds the same ten-digit name that `OnUpdateList` gives a row, so the lookup is by
        // account plus list offset.
        string name = (accountUnique + SocialTypeOffset(type)).ToString("D10");
        if (null == SundriesFunc.FindChildObject( m_grid.gameObject, name.ToString()))
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// 리스트를 갱신합니다..
	/// </summary>
	private void OnUpdateList(SocialTask.SocialType type)
	{
        // Cleared first, so an empty list leaves no stale auto-selection.
        mFirstClickFriend = null;
       
        var list = Task<SocialTask>.Instance.GetSocialList(type, eSOCIAL_STATE.ALL);
        foreach (SocialTask.AccountInfo info in list)
        {
            // One row is created per account in the list. Rows that lack a checkbox or a
            // `FriendListItem` are skipped but stay in the grid.
            var childGo = DnGUITools.AddChildItem(m_grid.gameObject, m_goFriendItemObj, null);
            if (null == childGo)
            {
                continue;
            }

            // UICheckbox.(Radio Button) 초기화.
            var checkBox = SundriesFunc.GetComponent<UICheckbox>(childGo);
            if (null == checkBox)
            {
                continue;
            }
            // Uses the panel as the radio root so only one row per panel is checked at a time. It
            // reads `tabType`, not `type`, so a caller must set the tab before calling.
            checkBox.radioButtonRoot	= m_DragPanel.transform;
            checkBox.optionCanBeNone	= (tabType != SocialTask.SocialType.Follower);

            // FriendListItem 초기화.
            var item	= SundriesFunc.GetComponent<FriendListItem>(childGo);
            if (null == item)
            {
                continue;
            }
            // Row name uses the offset scheme described at `FOLLOWER_OFFSET_INDEX`.
            item.name = (info.accountUniqueID + SocialTypeOffset(type)).ToString("D10");            
            item.SetInfo(info, type, 0, false);
            if(mFirstClickFriend == null)
            {
                mFirstClickFriend = item;
            }
        }

        m_grid.Reposition();
        m_DragPanel.ResetPosition();
        // After repositioning, the first child in transform order replaces the first row created,
        // and auto-selection is armed for `Update`.
        if(m_grid.transform.GetChildCount() > 0)
        {
            mFirstClickFriend = m_grid.transform.GetChild(0).GetComponent<FriendListItem>();
            mFirstClickCheck = true;
        }
    }

    /// <summary>
    /// 페이징
    /// </summary>
    private void OnUpdatePage()
    {
    }

    #endregion
    public void OnFriendItemDelete(FriendListItem kItem)
    {
        // Once the delete counter reaches the game-wide limit, only a message box is shown and no
        // confirmation opens.
        if (Task<SocialTask>.Instance.FRIEND_DELETE_COUNT >= GameModifire.MAX_FRIEND_DELETE_COUNT)
        {
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8884));
            return;
        }

        // Delete goes through a confirmation popup that fires "OnFriendListRefresh" after the
        // request.
        FriendMessageBox.Instance.Open(kItem.accountInfo.accountUniqueID, kItem.accountInfo.nickName, "OnFriendListRefresh", FriendMessageBox.MessageBoxType.DelFriend);
    }

    public void OnFollowerItemDelete(FriendListItem kItem)
    {
        // Follower removal is sent immediately, with no confirmation or limit check.
        Task<SocialTask>.Instance.RequestRemoveFollower(kItem.accountInfo.accountUniqueID, "OnFriendListRefresh");
    }

        /// <summary>
        /// Following, Search and any unlisted type map to 0.
        /// </summary>
        private long SocialTypeOffset(SocialTask.SocialType eSocialType)
	{
        long offSet = 0;

		switch (eSocialType)
		{
		case SocialTask.SocialType.Follower:
			offSet = FOLLOWER_OFFSET_INDEX;
			break;
		case SocialTask.SocialType.Recommend:
			offSet = RECOMMEND_OFFSET_INDEX;
			break;
		case SocialTask.SocialType.DeleteFriend:
			offSet = DELETEFRIEND_OFFSET_INDEX;
			break;
		case SocialTask.SocialType.Actionlog:
			offSet = ACTIONLOG_OFFSET_INDEX;
			break;
		}
        return offSet;
	}


    public void SetInfoData(FriendListItem kListItem)
    {
        // Requires loaded character info and a valid current character index, because the index is
        // used to read `listCharInfo`.
        if(null == kListItem || false == kListItem.accountInfo.completeCharInfo || kListItem.accountInfo.currentCharacterIndex < 0)
        {
            return;
        }

        // Selecting a row stops the automatic first-row check in `Update`.
        mFirstClickFriend = null;
        mFirstClickCheck = false;

        long characterUniqueID = kListItem.accountInfo.listCharInfo[(int)kListItem.accountInfo.currentCharacterIndex].characterUniqueID;
        // A cached actor is shown at once. Otherwise a character-info request is sent, and nothing
        // is displayed until an actor is supplied through `SetCharacterInfo`.
        if (mDicFriendActor.ContainsKey(characterUniqueID))
        {
            ShowEquipInfo(mDicFriendActor[characterUniqueID]);
        }
        else
        {
            DnReqCharInfo kReqCharInfo = new DnReqCharInfo(kListItem.accountInfo.accountUniqueID, characterUniqueID);
            kReqCharInfo.m_nParseMODE = 3;
            Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHAR_INFO, new object[] { kReqCharInfo });
        }
    }
    

    public void SetCharacterInfo(DnActor kActor)
    {        
        // The first actor for an ID is moved to the "gui" layer and cached. A duplicate only logs
        // an error and keeps the cached one, yet the passed actor is still shown.
        if (!mDicFriendActor.ContainsKey(kActor.UniqueID))
        {
            SundriesFunc.ChangeLayer(kActor.gameObject, "gui", null);
            mDicFriendActor.Add(kActor.UniqueID, kActor);            
        }
        else
        {
            Debug.LogError("Duplicate FriendCharacterUniqueID");
        }

        ShowEquipInfo(kActor);
    }

    private void ShowEquipInfo(DnActor kActor)
    {
        // Does nothing while the window is inactive, so an actor arriving after closing is cached
        // but not displayed.
        if(!gameObject.active)
        {
            return;
        }

        foreach(var actor in mDicFriendActor.Values)
        {
            // Only the chosen actor is visible at the view position. Every other cached actor is
            // hidden and moved 100 units below it.
            actor.SetVisible(actor == kActor);
            if (actor == kActor)
            {
                actor.trans.localPosition = DnGameAttribute.FRIEND_VIEW_POS;
            }
            else
            {
                actor.trans.localPosition = DnGameAttribute.FRIEND_VIEW_POS + new UnityEngine.Vector3(0, -100f, 0);
            }
        }
        
        mEquipInfo.SetActor(kActor);
    }

    public void OpenRootUI(ROOT_TYPE erootType, bool bShow)
    {
        // Hides the equipment view and refreshes the grid that is active before the switch.
        NGUITools.SetActive(mEquipInfo.gameObject, false);

        if (m_grid != null)
        {
            SundriesFunc.RefreshGridPanel(m_grid, string.Empty, true, true);
            m_grid.inveressort = false;
        }

		// `bShow` shows the chosen root and hides the other; false does the reverse.
		// `ROOT_TYPE.Max` matches no case and leaves both roots and the grid references unchanged.
		switch (erootType)
		{
		case ROOT_TYPE.Base:
			m_DragPanel	= m_goFriendBaseRoot.m_DragPanel;
			m_grid		= m_goFriendBaseRoot.m_grid;

			NGUITools.SetActive(m_goFriendBaseRoot.gameObject, bShow);
			NGUITools.SetActive(m_goFriendSearchRoot.gameObject, !bShow);
			break;
		case ROOT_TYPE.Search:
			m_DragPanel = m_goFriendSearchRoot.m_DragPanel;
			m_grid		= m_goFriendSearchRoot.m_grid;

			NGUITools.SetActive(m_goFriendBaseRoot.gameObject, !bShow);
			NGUITools.SetActive(m_goFriendSearchRoot.gameObject, bShow);
			break;
		}
	}

	public void UnSelectUICheckBox()
	{
		// Unchecks only the first checked checkbox found, then stops.
		var checkBoxList = SundriesFunc.GetComponents<UICheckbox>(m_grid.gameObject, false);
		foreach (UICheckbox check in checkBoxList)
		{
			if (check.isChecked == true)
			{
				check.isChecked = false;
				break;
			}
		}
	}

	public void OnAddFriend(long accountUnique)
	{
		// Blocks the add when the following count has reached `MAX_FRIEND_COUNT`, which `OpenUI`
		// may have raised.
		if (Task<SocialTask>.Instance.GetCurrentCount(SocialTask.SocialType.Following, eSOCIAL_STATE.ALL) >= Task<SocialTask>.Instance.MAX_FRIEND_COUNT)
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8886));
			return;
		}

		SocialTask.AccountInfo info = Task<SocialTask>.Instance.GetAccountInfo(accountUnique);
		// The prompt text depends on whether the follower tab is open. The account ID travels as
		// the message box parameter and is cast back to `long` in the callback.
		MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6754),
							string.Format(Singleton<UIStringMng>.Instance.GetString(tabType == SocialTask.SocialType.Follower ? 6752 : 6898),
							info.nickName),
							MessageBoxUI.MessageBoxType.OK_CANCEL,
							MessageBoxAddFriendCallBack, accountUnique);
	}

	private void MessageBoxAddFriendCallBack(MessageBoxUI.MessageBoxReturnType eReturnType, System.Object objParam)
	{
		if (eReturnType == MessageBoxUI.MessageBoxReturnType.OK)
		{
			Task<SocialTask>.Instance.RequestAddFriend((long)objParam, "OnFriendListRefresh");
		}
	}

	private void MessageBoxFollowerCallBack(MessageBoxUI.MessageBoxReturnType eReturnType, System.Object objParam)
	{
		// 팔로워 창에서. 결과창이 나타나면. 팔로잉 체크버튼을 강제로 눌러준다.
		if (null != m_chkboxPrevChkbox)
		{
			m_chkboxPrevChkbox.isChecked = true;
		}
	}

    void StartPVP()
    {
        // Finds the row under the most recently toggled checkbox. A `currentCharacterIndex` of -1
        // is passed on as -1 instead of indexing `listCharInfo`.
        FriendListItem listItem = SundriesFunc.GetComponentInChildren<FriendListItem>(UICheckbox.current.gameObject, null, false);
        if (null != listItem)
        {
            SocialTask.AccountInfo info = listItem.accountInfo;
            if (info != null)
            {
                Task<PvPTask>.Instance.isTagMatch = false;
                Task<VillageTask>.Instance.EnterAIPvP(info.accountUniqueID, info.nickName, info.currentCharacterIndex == -1 ? -1 : info.listCharInfo[(int)info.currentCharacterIndex].characterUniqueID);
            }
        }
    }

    public void RefreshDeleteCount()
    {
        m_lblFriendDeleteCount.text = string.Format("{0} {1}/{2}", Singleton<UIStringMng>.Instance.GetString(8885), Task<SocialTask>.Instance.FRIEND_DELETE_COUNT, GameModifire.MAX_FRIEND_DELETE_COUNT);
    }

    public void RefreshFriendCount()
    {
        m_lblFriendCount.text = string.Format("{0} {1}/{2}", 
            Singleton<UIStringMng>.Instance.GetString(6167),
            Task<SocialTask>.Instance.GetCurrentCount(SocialTask.SocialType.Following, eSOCIAL_STATE.ALL),
            Task<SocialTask>.Instance.MAX_FRIEND_COUNT);
    }

    void OnHelp()
    {
        if (Task<OperatorTask>.Instance == null)
            return;

        // Only the three list tabs have a help key; any other `tabType` shows nothing.
        switch (tabType)
        {
            case SocialTask.SocialType.Following:
                Task<OperatorTask>.Instance.OnUIHelp("Friend");
                break;
            case SocialTask.SocialType.Follower:
                Task<OperatorTask>.Instance.OnUIHelp("Friend_Follow");
                break;
            case SocialTask.SocialType.Recommend:
                Task<OperatorTask>.Instance.OnUIHelp("Friend_Recommend");
                break;
        }
    }

    private void RefreshFollowerAlarm()
    {
        // The alarm marker is shown whenever the follower total is nonzero.
        int totalCount = Task<SocialTask>.Instance.GetTotalCount(SocialTask.SocialType.Follower);
        if (totalCount == 0)
        {
            mFollowerAlarmPoint.SetActiveRecursively(false);
        }
        else
        {
            mFollowerAlarmPoint.SetActiveRecursively(true);
        }
    }
}
