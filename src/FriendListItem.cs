/*
 * One row of the friend list, shared by the Following, Follower, Recommend and Search tabs.
 * SetInfo stores the account and tab type, clears completeChildInfo and sets which buttons are
 * visible. Update polls every frame: on Following rows whose character data has arrived it
 * rewrites the elapsed-time text, and the first time accountInfo.completeCharInfo is true it draws
 * the name, level, job and icon, shows the time row, hides the wait indicator and sets
 * completeChildInfo so this happens only once. Checkbox and button handlers pass the row or its
 * account id to FriendListUI, PostRewardUI or MessageBoxUI.
 */
using UnityEngine;

public class FriendListItem : MonoBehaviour {
    UILabel m_lblUserNickName;
    UILabel m_lblUserLevel;
    UILabel m_lblUserJob;
    UISprite m_sprCharIcon;

    GameObject m_FriendTime;
    UILabel m_FriendTimeLabel;
    GameObject m_goWaitRoot;

    /// <summary>
    /// True once the character details are drawn; Update skips redrawing while it holds, and
    /// SetInfo clears it so a new account gets drawn.
    /// </summary>
    bool completeChildInfo = false;

    public SocialTask.AccountInfo accountInfo;

    public UICheckbox m_CheckBox;

    /// <summary>
    /// Tab the row was built for; it picks the buttons in SetBtnEnable, whether Update writes the
    /// time and which delete method OnDelete calls.
    /// </summary>
    SocialTask.SocialType mSocialType = SocialTask.SocialType.None;

    UIImageButton m_DeleteBtn;
    public UIImageButton m_PlusBtn;
    UIImageButton m_PVPBtn;

    public void SetInfo(SocialTask.AccountInfo info, SocialTask.SocialType type = SocialTask.SocialType.None, long nRepresentCharacterUniqueID = 0, bool bRecommend = false)
    {
        accountInfo = info;

        completeChildInfo = false;

        mSocialType = type;

        SetBtnEnable();
    }

    void Awake()
    {
        m_lblUserNickName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Name");
        m_lblUserLevel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Level");
        m_lblUserJob = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Job");
        m_sprCharIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Sprite_CharIcon");
        m_goWaitRoot = SundriesFunc.FindChildObject(gameObject, "WaitRoot");

        m_DeleteBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "btn_Delete");
        m_PlusBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "btn_Plus");
        m_PVPBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "btn_PVP");

        m_CheckBox = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject);

        m_FriendTime = SundriesFunc.FindChildObject(gameObject, "FriendTime");
        if(m_FriendTime != null)
            m_FriendTimeLabel = SundriesFunc.GetComponentInChildren<UILabel>(m_FriendTime, "Time");

        // The icon stays hidden until RefreshRepresentCharacterInfo finds a valid character.
        if(m_sprCharIcon != null)
            m_sprCharIcon.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // A row that never received SetInfo does nothing.
        if (accountInfo == null)
            return;

        RefreshState();

        if (mSocialType == SocialTask.SocialType.Following && accountInfo.completeCharInfo)
        {
            // Elapsed seconds are NowDiffSeconds() minus connectedTime; for example 5000 - 4880
            // gives 120.
            int secdiff = Singleton<PmNetworkManager>.Instance.NowDiffSeconds() - accountInfo.connectedTime;

            // Only the largest nonzero unit is shown; 3725 seconds gives 1 hour, with minutes
            // dropped. Days are counted into hours, so 90000 seconds (1 day 1 hour) shows as 25
            // hours.
            System.TimeSpan span = new System.TimeSpan(0, 0, secdiff);

            // Continuing the example, 120 seconds has TotalHours 0 and Minutes 2, so the label is
            // "2" followed by string 8888; 45 seconds gives Minutes 0 and falls to "45" with
            // string 8889.
            if ((int)span.TotalHours != 0)
                m_FriendTimeLabel.text = string.Format
                    ("{0}{1}", (int)span.TotalHours, Singleton<UIStringMng>.Instance.GetString(8887));
            else if (span.Minutes != 0)
                m_FriendTimeLabel.text = string.Format
                    ("{0}{1}", span.Minutes, Singleton<UIStringMng>.Instance.GetString(8888));
            else
                m_FriendTimeLabel.text = string.Format
                    ("{0}{1}", span.Seconds, Singleton<UIStringMng>.Instance.GetString(8889));
        }

        // The code below runs only until the details are drawn once.
        if (completeChildInfo)
            return;

        // completeCharInfo is set outside this class and polled here; until it is true the wait
        // root stays visible.
        if (accountInfo.completeCharInfo)
        {
            RefreshRepresentCharacterInfo();

            if (mSocialType == SocialTask.SocialType.Following)
            {
                // SetBtnEnable hid the time row, so it becomes visible only here, once the details
                // are ready.
                m_FriendTime.SetActiveRecursively(true);
            }

            completeChildInfo = true;

            if (m_goWaitRoot)
                NGUITools.SetActive(m_goWaitRoot, false);
        }
    }

    void RefreshState()
    {
    }

    void RefreshRepresentCharacterInfo()
    {
        if (m_lblUserNickName)
        {
            m_lblUserNickName.text = accountInfo.nickName;
        }

        // Bounds check on currentCharacterIndex: with 3 characters, index 3 or -1 is skipped and
        // the level, job and icon are left unchanged.
        if (accountInfo.listCharInfo.Count > accountInfo.currentCharacterIndex && accountInfo.currentCharacterIndex >= 0)
        {
            SocialTask.CharacterInfo charinfo = accountInfo.listCharInfo[(int)accountInfo.currentCharacterIndex];

            m_lblUserLevel.text = string.Format("Lv. {0}", charinfo.level);
            m_lblUserJob.text = DnGameAttribute.ActorType2String((DnActorState.ActorType)charinfo.classID);

            m_sprCharIcon.enabled = true;
            SundriesFunc.ChangeSpriteIcon(m_sprCharIcon, DnGameAttribute.ActorType2ImageString((DnActorState.ActorType)charinfo.classID), 0f);
        }
    }

    /// <summary>
    /// Receives the checkbox state. Checked passes the row to FriendListUI.SetInfoData and, on
    /// Following, shows delete at x 171 and hides PVP; unchecked Following hides both. Other tabs
    /// keep SetBtnEnable's layout.
    /// </summary>
    private void OnSelectItem(bool bCheck)
    {
        if (bCheck)
        {
            FriendListUI.Instance.SetInfoData(this);

            if (mSocialType == SocialTask.SocialType.Following)
            {
                m_DeleteBtn.gameObject.SetActiveRecursively(true);
                m_DeleteBtn.transform.localPosition = new Vector3(171f, m_DeleteBtn.transform.localPosition.y, m_DeleteBtn.transform.localPosition.z);
                m_PVPBtn.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            if (mSocialType == SocialTask.SocialType.Following )
            {
                m_PVPBtn.gameObject.SetActiveRecursively(false);
                m_DeleteBtn.gameObject.SetActiveRecursively(false);
            }
        }
    }

    // A row clicked while the send window waits for its receiver (PostRewardUI.OnChangeSender) is the receiver.
    void OnClick()
    {
        if (PostRewardUI.Instance != null && PostRewardUI.Instance.bRewardState && accountInfo != null)
        {
            PostRewardUI.Instance.Open(true, accountInfo.nickName, accountInfo.accountUniqueID);
            FriendListUI.Instance.OpenUI(false);
        }
    }

    /// <summary>
    /// Follower rows go to OnFollowerItemDelete, every other tab to OnFriendItemDelete.
    /// </summary>
    private void OnDelete()
    {
        if(mSocialType == SocialTask.SocialType.Follower)
            FriendListUI.Instance.OnFollowerItemDelete(this);
        else
            FriendListUI.Instance.OnFriendItemDelete(this);
    }

    private void OnPlus()
    {
        FriendListUI.Instance.OnAddFriend(accountInfo.accountUniqueID);
    }

    /// <summary>
    /// Reapplies the tab's button layout, then checks the row's checkbox.
    /// </summary>
    public void SerchItemClick()
    {
        SetBtnEnable();
        m_CheckBox.StartCheck(true);
    }

    private void SetBtnEnable()
    {
        // If any of the three buttons is missing, nothing is changed, not even the time row.
        if (m_DeleteBtn == null || m_PVPBtn == null || m_PlusBtn == null)
            return;
        
        switch (mSocialType)
        {
            case SocialTask.SocialType.Following:
                m_DeleteBtn.gameObject.SetActiveRecursively(false);
                m_PlusBtn.gameObject.SetActiveRecursively(false);
                m_PVPBtn.gameObject.SetActiveRecursively(false);
                m_FriendTime.SetActiveRecursively(false);
                break;
            // Follower moves the delete button to x 131 but leaves its active state as it was.
            case SocialTask.SocialType.Follower:
                m_DeleteBtn.transform.localPosition = new Vector3(131f, m_DeleteBtn.transform.localPosition.y, m_DeleteBtn.transform.localPosition.z);
                m_PlusBtn.gameObject.SetActiveRecursively(true);
                m_PVPBtn.gameObject.SetActiveRecursively(false);
                m_FriendTime.SetActiveRecursively(false);
                break;
            case SocialTask.SocialType.Recommend:
                m_DeleteBtn.gameObject.SetActiveRecursively(false);
                m_PlusBtn.gameObject.SetActiveRecursively(true);
                m_PVPBtn.gameObject.SetActiveRecursively(false);
                m_FriendTime.SetActiveRecursively(false);
                break;
            case SocialTask.SocialType.Search:
                m_DeleteBtn.gameObject.SetActiveRecursively(false);
                m_PVPBtn.gameObject.SetActiveRecursively(false);

                // The plus button shows only when accountInfo exists and its socialState is None;
                // a null account hides it.
                if (accountInfo != null && accountInfo.socialState == SocialTask.eSocialState.None)
                    m_PlusBtn.gameObject.SetActiveRecursively(true);
                else
                    m_PlusBtn.gameObject.SetActiveRecursively(false);
                break;
            // Any other tab, None included, hides all three buttons but leaves the time row as it
            // is.
            default:
                m_DeleteBtn.gameObject.SetActiveRecursively(false);
                m_PlusBtn.gameObject.SetActiveRecursively(false);
                m_PVPBtn.gameObject.SetActiveRecursively(false);
                break;
        }
    }

    /// <summary>
    /// Shows a confirm box with the nickname formatted into string 8781 and "FriendshipPvP" as the
    /// last argument; nothing happens without an account.
    /// </summary>
    private void OnFriendshipPVP()
    {
        if (accountInfo != null)
        {
            MessageBoxUI.ShowCustom(string.Empty, string.Format(Singleton<UIStringMng>.Instance.GetString(8781), accountInfo.nickName)
                , Singleton<UIStringMng>.Instance.GetString(4653), "FriendshipPvP");
        }
    }
}
