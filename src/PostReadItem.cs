/*
 * Shows one received mail entry in a list. Start fills in the sender name, relative send time and
 * message from the assigned DnPost, and, if the reward is not yet claimed, picks an icon for the
 * attached reward. Update then watches the post's claimed flag. Once it turns true, Update hides
 * the reward icons and the reward area of an open detail popup. Selecting the entry opens a detail
 * popup for this post and broadcasts the post; deselecting or destroying the entry removes the
 * popup. The post property must be set before Start runs, since Start reads it with no null check.
 */
using UnityEngine;

class PostReadItem : MonoBehaviour
{
    UISprite itemIcon;
    UISprite CashGoldExpIcon;
    UISprite NewIcon;

    UISprite sprMailOpen;
    UISprite sprMailRecevied;


    UILabel sendUserName;
    UILabel sendTime;
    UILabel message;
	
    long postID;

    GameObject detailInfo;

    UITexture profileImage;
	
    public DnPost post
    {
        get;
        set;
    }
	
    /// <summary>
    /// Last seen claimed state of the post. It starts true so Update does nothing until Start has
    /// copied post.m_IsGet, and it is set back to true once a claim has been handled, so the hiding
    /// runs once.
    /// </summary>
    bool mbGetItem = true;
	
    void Awake()
    {
    }	
	
    void Start()
    {
        itemIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Item_Icon");
        CashGoldExpIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CashGoldExp_Icon");
        NewIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon_New");

        sprMailOpen = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "mailIcon_open");
        sprMailRecevied = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "mailIcon_recevied");


        sendUserName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Name");
        sendTime = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Time");
        message = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Text");
        profileImage = SundriesFunc.GetComponentInChildren<UITexture>(gameObject, "RefImage");

        // Both mail-state sprites and both reward icons start hidden; only the reward switch below
        // turns one reward icon back on.
        sprMailOpen.enabled = false;
        sprMailRecevied.enabled = false;

        itemIcon.enabled = false;
        CashGoldExpIcon.enabled = false;

        // Kept separately so OnSelectPostItem can hand the id to the detail popup.
        postID = post.m_nPostID;
        sendUserName.text = Task<PostTask>.Instance.GetSenderName(post);
        sendTime.text = GetPostTime();

        string strTemp = string.Empty;
        // If converting or parsing the message throws, Start returns here, so the message label,
        // the reward icon and the NewIcon step are all left as they were.
        try
        {
            strTemp = XMLString.Parse(NetworkUtility.CharToString(post.m_szMessage));
        }
        catch (System.Exception)
        {
            return;
        }

        message.text = strTemp;

        // 보상 유/무 체크
        int nItemID = 0;
        mbGetItem = post.m_IsGet;
        // Reward icons are chosen only for unclaimed posts; for a claimed post both stay hidden
        // from the step above.
        if (mbGetItem == false)
        {
            switch (post.m_nIncludeType)
            {
                // Cash, exp, gold, key and star rewards share one sprite whose name comes from the
                // matching WealthType, while the item sprite stays off.
                case (int)DnPost.eINCLUDE_TYPE.CASH: 	// 캐쉬 아이콘
                    itemIcon.enabled = false;
                    if (null != CashGoldExpIcon)
                    {
                        CashGoldExpIcon.enabled = true;
                        CashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Cash);
                    }
                    break;
                case (int)DnPost.eINCLUDE_TYPE.EXP: // 경험치 아이콘
                    itemIcon.enabled = false;
                    if (null != CashGoldExpIcon)
                    {
                        CashGoldExpIcon.enabled = true;
                        CashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Exp);
                    }
                    break;
                case (int)DnPost.eINCLUDE_TYPE.GOLD:    // 골드 아이콘
                    itemIcon.enabled = false;
                    if (null != CashGoldExpIcon)
                    {
                        CashGoldExpIcon.enabled = true;
                        CashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Gold);
                    }
                    break;
                // An item reward shows the item's own atlas and icon, looked up in the item table
                // by its id; an id of 0 or below, or an id missing from the table, leaves no icon
                // shown.
                case (int)DnPost.eINCLUDE_TYPE.ITEM:    // 아이템 이미지 
                    CashGoldExpIcon.enabled = false;         
                    nItemID = post.m_kItemNet.ItemID;
                    if ((0 < nItemID) && (null != itemIcon))
                    {
                        // 아이템 Table
                        THitem table = Singleton<DnTableMng>.Instance.GetItem<THitem>(nItemID);
                        if (null != table)
                        {
                            itemIcon.enabled = true;
                            itemIcon.atlas = DnGUITools.GetUIAtlas(table._AtlasName);
                            itemIcon.spriteName = table._IconName;
                        }
                    }
                    break;
                case (int)DnPost.eINCLUDE_TYPE.KEY:     // 월드맵 키
                    itemIcon.enabled = false;
                    if (null != CashGoldExpIcon)
                    {
                        CashGoldExpIcon.enabled = true;
                        CashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Key);
                    }
                    break;
                case (int)DnPost.eINCLUDE_TYPE.STAR:    // 별 아이콘
                    itemIcon.enabled = false;
                    if (null != CashGoldExpIcon)
                    {
                        CashGoldExpIcon.enabled = true;
                        CashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Star);
                    }
                    break;
                // Any other include type shows neither icon.
                default:
                    itemIcon.enabled = false;
                    CashGoldExpIcon.enabled = false;
                    break;
            }
        } // end if (mbGetItem == false)

        if (null != NewIcon)
        {
            NewIcon.enabled = false;
        }
    }

    void Update()
    {
        // Fires only when the post was unclaimed when last seen and is now marked as claimed.
        if ((mbGetItem == false) && (mbGetItem != post.m_IsGet)) // 아이템 없음으로 처리
        {
            mbGetItem = true;
            if (null != itemIcon)
            {
                itemIcon.enabled = false;
            }
            if (null != CashGoldExpIcon)
            {
                CashGoldExpIcon.enabled = false;
            }

            // The open detail popup for this row is told to hide its reward part too, so it
            // matches the row.
            if (null != detailInfo && detailInfo.active)
            {
                PostDetaulInfoUI postDetailInfoUI = detailInfo.GetComponent<PostDetaulInfoUI>();
                if (null != postDetailInfoUI)
                {
                    postDetailInfoUI.RewardsItemHidden();
                }
            }
        }
    }

    /// <summary>
    /// Selection handler taking the checked state. On select, any previous popup from this row is
    /// destroyed first so each row owns at most one, then a fresh PostDetailInfoUI is created and
    /// given this post's id.
    /// </summary>
    protected void OnSelectPostItem(bool bChecked)
    {
        if(bChecked)
        {
            if (detailInfo != null)
            {
                // 기존의 모듈화 처리는 유지 하기 위해서 코딩.
                Destroy(detailInfo.gameObject);
            }

            detailInfo = Singleton<UIMng>.Instance.CreateUI("PostDetailInfoUI", true);
            detailInfo.GetComponent<PostDetaulInfoUI>().postID = postID;

            // PostRewardUI가 열려 있으면 닫는다.
            if (PostRewardUI.Instance && PostRewardUI.Instance.gameObject.active)
            {
                PostRewardUI.Instance.Open(false);
            }

            // Listeners of "SelectFarmGridItem" receive the selected post here and null on
            // deselect.
            EtMessenger<object>.Broadcast("SelectFarmGridItem", post, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            if (detailInfo != null)
            {
                // 기존의 모듈화 처리는 유지 하기 위해서 코딩.
                Destroy(detailInfo.gameObject);
            }

            EtMessenger<object>.Broadcast("SelectFarmGridItem", null, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Destroying the row also destroys its popup, so no detail window outlives its entry.
    /// </summary>
    void OnDestroy()
    {
        if (detailInfo != null)
        {
            // 기존의 모듈화 처리는 유지 하기 위해서 코딩.
            Destroy(detailInfo.gameObject);
        }
    }


    /// <summary>
    /// Text comes from DnGameAttribute.GetRemainingtime2String applied to the post's send time.
    /// </summary>
    string GetPostTime()
    {
        return DnGameAttribute.GetRemainingtime2String(post.m_nSendTime);
    }
}
