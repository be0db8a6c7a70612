/*
 * Fills a detail panel for one selected account and drives its single action button. Awake looks
 * up the child widgets by name and records the action button's starting x. SetDate stores the
 * account id, writes nickname, class, level and job icon from the account's first character, then
 * calls ShowButton, which places and labels the button according to FriendListUI.Instance.tabType.
 * The button handler reads the same tab and the stored id to either request a removal or add a
 * friend, so Awake must run before SetDate, and SetDate before the handlers.
 */
using UnityEngine;

public class FriendInfoRoot : MonoBehaviour {

    /// <summary>
    /// Local x used for the action button on the Follower tab; the Following and Recommend tabs put
    /// it back at m_fBaseBtnPosX.
    /// </summary>
    private const float BUTTON_CENTER_POSITION = 212f;

    private UILabel                             m_lblAttack;
    private UILabel                             m_lblClass;
    private UILabel                             m_lblDefense;
    private UILabel                             m_lblID;
    private UILabel                             m_lblLevel;
    private UISprite                            m_sprClass;
    private UISprite                            m_sprJob;
    private UIImageButton                       m_imgbtnDelFriendorAddFriend;
    private UIImageButton                       m_imgbtnPrev;

    /// <summary>
    /// Action button's local x as found in Awake, kept so a panel that was moved to
    /// BUTTON_CENTER_POSITION for Follower can be put back for other tabs.
    /// </summary>
    private float                               m_fBaseBtnPosX;

    public UIDraggablePanel m_DragPanel;
    public UIGrid m_grid;

    /// <summary>
    /// Set by SetDate and read by OnDelFriendorAddFriend; it stays 0 until SetDate has run.
    /// </summary>
    private long m_nAccountUniqueID;

    // init object
    void Awake()
    {
        m_lblAttack = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Attack");
        m_lblDefense = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Defense");
        m_lblClass = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Class");
        m_lblID = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_ID");
        m_lblLevel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Level");
        m_sprClass = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Sprite_ClassIcon");
        m_sprJob = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Sprite_JobIcon");

        m_imgbtnPrev = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Image Button_Prev");
        m_imgbtnDelFriendorAddFriend = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Image Button_DelFriendorAddFriend");

        if (null != m_imgbtnDelFriendorAddFriend)
        {
            m_fBaseBtnPosX = m_imgbtnDelFriendorAddFriend.transform.localPosition.x;
        }

        m_DragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject, "DraggablePanel");
        // The grid is searched under the draggable panel, so the panel lookup must come first;
        // sorted makes NGUI's UIGrid order its children by name when it repositions them.
        m_grid = SundriesFunc.GetComponentInChildren<UIGrid>(m_DragPanel.gameObject, "UIGrid");
        m_grid.sorted = true;
    }

    public void SetDate(SocialTask.AccountInfo kAccountInfo)
    {
        m_nAccountUniqueID = kAccountInfo.accountUniqueID;

        // Attack and defense are hidden on every call and nothing here fills them.
        m_lblAttack.enabled = false;
        m_lblDefense.enabled = false;

        m_lblID.text = string.Format("ID : {0}", kAccountInfo.nickName);

        // Only listCharInfo[0] is shown; its classID is cast to ActorType for both the class text
        // and the job icon sprite name.
        if (0 < kAccountInfo.listCharInfo.Count)
        {
            m_lblClass.text = string.Format("Class : {0}", DnGameAttribute.ActorType2String((DnActorState.ActorType)kAccountInfo.listCharInfo[0].classID));
            m_lblLevel.text = string.Format("Level : {0}", kAccountInfo.listCharInfo[0].level);
            SundriesFunc.ChangeSpriteIcon(m_sprJob, DnGameAttribute.ActorType2ImageString((DnActorState.ActorType)kAccountInfo.listCharInfo[0].classID), 0f);
        }
        else
        {
            // With no characters, the labels keep just their prefixes and both icons are blanked,
            // so a reused panel shows nothing from an earlier account.
            m_lblClass.text = "Class : ";
            m_lblLevel.text = "Level : ";
            m_sprClass.spriteName = string.Empty;
            m_sprJob.spriteName = string.Empty;
        }

        // ShowButton reads the tab type at this moment, so FriendListUI's tab must already be set
        // when SetDate is called.
        ShowButton();
    }

    private void OnDelFriendorAddFriend()
    {
        // Uses the same tab test as ShowButton, so the action matches the label: Following removes
        // through SocialTask with "OnFriendListRefresh" as the last argument, and other tabs add.
        if (FriendListUI.Instance.tabType == SocialTask.SocialType.Following)
        {
            Task<SocialTask>.Instance.RequestRemoveFriend(m_nAccountUniqueID, "OnFriendListRefresh");
        }
        else
        {
            FriendListUI.Instance.OnAddFriend(m_nAccountUniqueID);
        }
    }

    private void OnPrev()
    {
        FriendListUI.Instance.UnSelectUICheckBox();
    }
    
    private void ShowButton()
    {
        Vector3 vPos = Vector3.zero;
        UILabel lblText = SundriesFunc.GetComponent<UILabel>(m_imgbtnDelFriendorAddFriend.gameObject);

        switch(FriendListUI.Instance.tabType)
        {
            case SocialTask.SocialType.Following:
                vPos = new Vector3(m_fBaseBtnPosX, m_imgbtnDelFriendorAddFriend.transform.localPosition.y, m_imgbtnDelFriendorAddFriend.transform.localPosition.z);
                lblText.text = Singleton<UIStringMng>.Instance.GetString(4670);
                break;
            // Follower centres the button and hides the Prev button; no other case reactivates
            // Prev, so it stays hidden after a Follower visit.
            case SocialTask.SocialType.Follower:
                vPos = new Vector3(BUTTON_CENTER_POSITION, m_imgbtnDelFriendorAddFriend.transform.localPosition.y, m_imgbtnDelFriendorAddFriend.transform.localPosition.z);
                lblText.text = Singleton<UIStringMng>.Instance.GetString(6753);
                DnGUITools.SetActive(m_imgbtnPrev.gameObject, false);
                break;
            case SocialTask.SocialType.Recommend:
                vPos = new Vector3(m_fBaseBtnPosX, m_imgbtnDelFriendorAddFriend.transform.localPosition.y, m_imgbtnDelFriendorAddFriend.transform.localPosition.z);
                lblText.text = Singleton<UIStringMng>.Instance.GetString(6732);
                break;
        }

        m_imgbtnDelFriendorAddFriend.transform.localPosition = vPos;
    }
}
