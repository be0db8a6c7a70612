using UnityEngine;
using System.Collections;

/// <summary>
/// Row for one friend in a dungeon party list: shows their class, level, power and hire price, or a
/// countdown while they are on cooldown.
/// </summary>
public class DungeonFriendDragItem : MonoBehaviour
{
    #region member var
    /// <summary>
    /// True when the friend's party cooldown has ended or when partyTime is zero.
    /// </summary>
    public bool canSelect
    {
        get;
        private set;
    }

    public SocialTask.AccountInfo info
    {
        get;
        private set;
    }

    /// <summary>
    /// Set only in the selectable branch of Set, so during a cooldown it keeps its earlier value.
    /// </summary>
    public int cost
    {
        get;
        private set;
    }

    public UISprite sprCharIcon;
    public UILabel lblLv;
    public UILabel lblCharNickName;
    public UILabel lblPower;

    public UISprite sprCondition;

    public UISprite sprPrice;
    public UILabel lblPrice;
    public UILabel lblTime;

    public GameObject selectObj;

    /// <summary>
    /// Called from OnClick with this row, whatever the value of canSelect.
    /// </summary>
    public Callback<DungeonFriendDragItem> selectCB;
    #endregion
    #region mono
    /// <summary>
    /// Starts with the selection marker hidden.
    /// </summary>
    void Awake()
    {
        SetSelectIcon(false);
    }
    #endregion

    #region function
    public void Set(SocialTask.AccountInfo getInfo, int partyPay, int topPower)
    {
        info = getInfo;
        
        this.sprCharIcon.spriteName = DnGameAttribute.GetClassIconSpriteName((DnActorState.ActorType)this.info.characterClass);
        this.lblLv.text = Singleton<UIStringMng>.Instance.GetStringFormat(7156, this.info.charLv.ToString());
        this.lblPower.text = string.Format("{0:#,0}", this.info.battlePoint);
        this.lblCharNickName.text = this.info.charNick;

        // partyTime is on the same seconds scale as NowDiffSeconds, and zero means there is no
        // cooldown.
        if (Singleton<PmNetworkManager>.Instance.NowDiffSeconds() >= this.info.partyTime || this.info.partyTime == 0)
        {
            this.canSelect = true;
            this.sprPrice.enabled = true;
            this.lblPrice.enabled = true;
            this.lblTime.enabled = false;
            // A friend stronger than topPower costs twice the power gap on top of partyPay: with
            // topPower 1000, battlePoint 1200 and partyPay 50, the cost is 200 * 2 + 50 = 450. If
            // the friend is not stronger, the cost is just partyPay.
            this.cost = (topPower >= this.info.battlePoint ) ? partyPay : (this.info.battlePoint - topPower) * 2 + partyPay;
            this.lblPrice.text = string.Format("{0:#,0}", this.cost);
        }
        else
        {
            this.canSelect = false;
            this.sprPrice.enabled = false;
            this.lblPrice.enabled = false;
            this.lblTime.enabled = true;
            StartCoroutine(co_UpdateSeconde(partyPay, topPower));
        }

        SetSprCondition((DnActorState.ActorType)getInfo.characterClass);
    }

    IEnumerator co_UpdateSeconde(int partyPay, int topPower)
    {
        // The loop runs until the cooldown ends, then calls Set again so the entry becomes
        // selectable. It also stops when this object is disabled or destroyed.
        while (true)
        {
            // Seconds left before the cooldown ends.
            int nTime = this.info.partyTime - Singleton<PmNetworkManager>.Instance.NowDiffSeconds();
            if (nTime <= 0)
            {
                // Calling Set again takes the selectable branch, which works out the price and
                // shows it in place of the timer.
                Set(this.info, partyPay, topPower);
                yield break;
            }
            System.TimeSpan kTime = new System.TimeSpan(0, 0, nTime);

            // With 3725 seconds left, this shows 01:02:05.
            this.lblTime.text = string.Format("{0:00}:{1:00}:{2:00}", kTime.Hours, kTime.Minutes, kTime.Seconds);
            yield return new WaitForSeconds(1.0f);
        }
    }

    void SetSprCondition(DnActorState.ActorType type)
    {
        DungeonTask.eCLASSTYPE_RECOMMAND eConditionClass = Task<DungeonTask>.Instance.GetActorCondition(type);

        DnGameAttribute.SetSprCondition(eConditionClass, this.sprCondition);
    }

    void OnClick()
    {
        if (selectCB != null)
            selectCB(this);
    }

    public void SetSelectIcon(bool isSelect)
    {
        this.selectObj.SetActive(isSelect);
    }

    public void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
    #endregion
}
