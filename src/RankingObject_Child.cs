/// <summary>
/// Base for each ranking-row variant. Init stores the owning row and this view's type. Disp shows a
/// medal sprite for the top ranks or a number label otherwise, and sets the class icon; each
/// subclass adds its own labels after calling it.
/// </summary>
public abstract class RankingObject_Child : UnityEngine.MonoBehaviour
{
    #region var
    public UISprite sprRank;
    public UISprite sprClassIcon;
    public UILabel lblRank;

    protected RankingObject ro;
    public RankingUI.Type type { get; private set; }
    #endregion

    #region func
    public void Init(RankingObject getRo, RankingUI.Type getType)
    {
        ro = getRo;
        type = getType;
    }

    public virtual void Disp()
    {
        // For example, rank 2 gives "Icon_RankingIcon_02" and rank 4 shows "4". A rank of 0 or
        // less also counts as top and builds the sprite name from that value.
        bool isTopRank = ro.rank <= 3;
        sprRank.enabled = isTopRank;
        lblRank.enabled = !isTopRank;

        if (isTopRank)
            sprRank.spriteName = string.Format("Icon_RankingIcon_0{0}", ro.rank);
        else
            lblRank.text = ro.rank.ToString();

        sprClassIcon.spriteName = DnGameAttribute.GetClassIconSpriteName((DnActorState.ActorType)ro.rankInfo.m_nCharJobCode);
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
    #endregion
}
