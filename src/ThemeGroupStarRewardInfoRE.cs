/*
 * Shows one theme star reward at a time, with a claim button and a glow effect. Awake locates the
 * child widgets, adds an ItemUI and creates the glow hidden. Open stores the theme and the
 * requested index. Set then steps back to the lowest earlier reward not yet taken and reads that
 * reward's type, ID, star limit and amount from the theme row. It enables the green button and the
 * glow only when that reward is untaken and the clear-rank count has reached the limit. Claiming
 * sends a request, and a successful reply moves to the next index and redraws.
 */
using UnityEngine;
using Util.Common;
using DataTable;
using Util.TimeUtil;
using Util.Math;

public class ThemeGroupStarRewardInfoRE : MonoBehaviour
{
    THtheme theme;
    UILabel gotLabel;
    UISprite rewardSprite;
    ItemUI    itemUI;
    GameObject rewardObj;

    GameObject buttonObj;
    UIImageButton imgBtn;
    BoxCollider btnCol;
    UISprite btnBackSprite;

    bool canIGetReward;
    bool isGet;

    /// <summary>
    /// Stays 0 until Open supplies an index.
    /// </summary>
    int rewardIndex; // 1, 2, 3;

    private GameObject alarmEffect;

    void Awake()
    {
        GameObject itemUIPref = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/ItemUI", false );

        rewardObj = SundriesFunc.FindChildObject(this.gameObject, "Reward");
        {
            GameObject itemParent = SundriesFunc.FindChildObject(rewardObj, "ItemParent");
            GameObject child = NGUITools.AddChild( itemParent, itemUIPref );
            itemUI = child.GetComponent<ItemUI>();
        }
        
        buttonObj = SundriesFunc.FindChildObject(rewardObj, "Btn_StarReward");
        
        gotLabel = SundriesFunc.GetComponentInChildren<UILabel>(rewardObj, "Lbl_Price", false);
        rewardSprite = SundriesFunc.GetComponentInChildren<UISprite>(rewardObj, "Spr_RewardSprite", false);

        imgBtn = buttonObj.GetComponent<UIImageButton>();
        btnCol = buttonObj.GetComponent<BoxCollider>();
        btnBackSprite = SundriesFunc.GetComponentInChildren<UISprite>(buttonObj, "Spr_BG", false);

        canIGetReward = false;
        isGet = false;
        rewardIndex = 0;

        // The glow is parented under this object, put on its layer, and stays hidden until Set
        // finds a claimable reward.
        alarmEffect = (GameObject)GameObject.Instantiate( Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_05_02_prefab", false ) );
        NGUITools.SetLayer(alarmEffect, this.gameObject.layer);
        alarmEffect.transform.parent = this.transform;
        alarmEffect.transform.localScale = new Vector3(116f, 1f, 150f);
        alarmEffect.transform.Rotate(new Vector3(90f, 0f, 0f));
        alarmEffect.transform.localPosition = new Vector3( 95f, 5f, -500f);
        alarmEffect.SetActive(false);
    }

    public void Open( THtheme getTHTheme, int index )
    {
        SetActive( true );
        theme = getTHTheme;
        rewardIndex = index;

        Set();
    }

    public void UpdateTheme( )
    {
        Set();
    }

    void Set()
    {
        int itemID = 0;
        int limitStarCount =0;
        int itemCount = 0;

        WealthType type = WealthType.NONE;

        // Lowers the index to the first earlier reward not yet taken. For example, Open(theme, 3)
        // with reward 1 taken and reward 2 untaken shows reward 2. The index itself and later
        // rewards are not checked here.
        for (int i = 1; i < rewardIndex; ++i)
        {
            if (!Task<DungeonTask>.Instance.IsGetThemeRankReward(theme.TableID, i))
            {
                rewardIndex = i;
                break;
            }
        }

        // An index outside 1 to 3 leaves the type NONE and the ID, limit and amount at zero.
        switch (rewardIndex)
        {
            case 1:
                type = (WealthType)theme._Item1Type;
                itemID = theme._ThemeFixedItem1ID;
                limitStarCount = theme._LimitedStarItem1;
                itemCount = theme._AmountItem1;

                break;
            case 2:
                type = (WealthType)theme._Item2Type;
                itemID = theme._ThemeFixedItem2ID;
                limitStarCount = theme._LimitedStarItem2;
                itemCount = theme._AmountItem2;
                break;
            case 3:
                type = (WealthType)theme._Item3Type;
                itemID = theme._ThemeFixedItem3ID;
                limitStarCount = theme._LimitedStarItem3;
                itemCount = theme._AmountItem3;
                break;
        }


        isGet = Task<DungeonTask>.Instance.IsGetThemeRankReward(theme.TableID, rewardIndex);
        int nPlayersClearRankCount = Task<DungeonTask>.Instance.GetThemeGroupClearRankCount(theme.TableID);

        // 별을 획득을 못하면, FALSE이다.
        canIGetReward = !isGet && !(limitStarCount > nPlayersClearRankCount);
        if (canIGetReward)
        {
            DnGameAttribute.SetImgButtonSprite(imgBtn, BTN_COLOR.GREEN);
            DnGameAttribute.SetButtonSprite(btnBackSprite, BTN_COLOR.GREEN);
            // The collider is switched with the colour so a gray button takes no clicks. The null
            // check skips buttons that have no collider.
            if (btnCol) btnCol.enabled = true;
        }
        else
        {
            DnGameAttribute.SetImgButtonSprite(imgBtn, BTN_COLOR.GRAY);
            DnGameAttribute.SetButtonSprite(btnBackSprite, BTN_COLOR.GRAY);
            if (btnCol) btnCol.enabled = false;
        }

        ItemSet(type, itemID, itemCount );
        SetGetEffect(); // Effect 
    }

    void ItemSet( WealthType wealthType, int itemID, int itemCount )
    {
        // The amount label is set for every reward type, including items.
        gotLabel.text = itemCount.ToString();

        // Items are shown through ItemUI and hide the plain sprite. An unknown item ID leaves
        // ItemUI showing its previous item.
        if (wealthType == WealthType.ITEM)
        {
            SetRewadActive(true, false );

            THitem item = Singleton<DnTableMng>.Instance.GetItem<THitem>(itemID, false);
            if (item != null) itemUI.SetItem( item );
        }
        else
        {
            // Non-item rewards show an icon sprite. Wealth types other than Gold, Cash, Key and
            // Star keep whatever icon the sprite already had.
            SetRewadActive( false, true );

            // 보상이 아이템이 아닐 경우! ((Dungeon.tbl), _Item1Type)

            switch (wealthType)
            {
                case WealthType.Gold:
                    SundriesFunc.ChangeSpriteIcon(rewardSprite, DnGameAttribute.GetWealthTypeIconName(WealthType.Gold), 0 , true);
                    break;
                case WealthType.Cash:
                    SundriesFunc.ChangeSpriteIcon(rewardSprite, DnGameAttribute.GetWealthTypeIconName(WealthType.Cash), 0, true);
                    break;
                case WealthType.Key:
                    SundriesFunc.ChangeSpriteIcon(rewardSprite, DnGameAttribute.GetWealthTypeIconName(WealthType.Key), 0, true);
                    break;
                case WealthType.Star:
                    SundriesFunc.ChangeSpriteIcon(rewardSprite, DnGameAttribute.GetWealthTypeIconName(WealthType.Star), 0, true);
                    break;
                default:
                    break;
            }             
        }
    }

    void SetRewadActive(bool itemActive, bool rewardSpriteActive)
    {
        itemUI.gameObject.SetActive( itemActive );
        rewardSprite.enabled =  rewardSpriteActive;
    }

    void SetGetEffect()
    {
        if (canIGetReward) // True
        {
            alarmEffect.SetActive( true );
            alarmEffect.GetComponent<Animation>().Play();
        }
        else
        {
            alarmEffect.SetActive( false );
            alarmEffect.GetComponent<Animation>().Stop();
        }
    }

    public void ResGetItem( bool isSuccess )
    {
        if( isSuccess == true )
        {
            // The index advances at most to 3. Set may still lower it again if an earlier reward
            // is untaken.
            if( rewardIndex < 3 )  rewardIndex += 1;
            Set();
            return;
        }

        // On failure the same reward is simply redrawn.
        Set();
    }

	void SetActive( bool isActive )
	{
		gameObject.SetActive( isActive );
	}

    void OnClickGetReward( GameObject gameObject )
    {
        // Registers the reply handler at most once, so repeated clicks do not stack listeners. The
        // handler removes itself when the reply arrives.
        if (false == EtMessenger<DnResSystemDungeonThemeItem>.Contains("DUNGEON_THEME_ITEM", ResGetThemeItem))
            EtMessenger<DnResSystemDungeonThemeItem>.AddListener("DUNGEON_THEME_ITEM", ResGetThemeItem);

        // Sends the theme ID and the current index, which fits in a byte because it ranges from 1
        // to 3.
        Task<DungeonTask>.Instance.OnReq_DungeonThemeItem( theme.TableID, (byte)rewardIndex);
    }

    // '상자'를 터치하면 즉시, 보상은 지급된다.
    void ResGetThemeItem(DnResSystemDungeonThemeItem kResponse)
    {
        if (EtMessenger<DnResSystemDungeonThemeItem>.Contains("DUNGEON_THEME_ITEM", ResGetThemeItem))
            EtMessenger<DnResSystemDungeonThemeItem>.RemoveListener("DUNGEON_THEME_ITEM", ResGetThemeItem);

        // A failed result leaves the display unchanged and shows no message. Because the listener
        // is already removed, the next click registers it again.
        if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS ){ return ; }

        ResGetItem(true);  

        string str = Singleton<UIStringMng>.Instance.GetString(5557);
        MessageBoxUI.Show(string.Empty, str);
    }


    /// <summary>
    /// 이펙트가 있다면 끈다.
    /// </summary>
    public void PushedStack()
    {
        // StackOpen later reruns SetGetEffect, so the glow comes back only if the reward is still
        // claimable.
        if( alarmEffect.activeSelf == true )
        {
            alarmEffect.SetActive( false );
            alarmEffect.GetComponent<Animation>().Stop();
        }
    }

    public void StackOpen()
    {
        SetGetEffect();
    }
}
