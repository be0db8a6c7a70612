/// <summary>
/// Fills one row of a ranking reward list from child widgets cached by name in Awake. The
/// single-rank SetInfo hides both currency icons, then enables the one for the reward type (None
/// shows neither). It clears the range label and formats the value with group separators, so 12345
/// shows as "12,345" in an en-US culture. Ranks 1, 2 and 3 wrap rank and value in three distinct
/// NGUI color tags, while other ranks stay plain, and currentRank toggles all three highlight
/// widgets. The range overload calls it with rank 0, then blanks the rank label and writes rankMin
/// and rankMax into the range label.
/// </summary>
public class RankingRewardItem : UnityEngine.MonoBehaviour
{
    public enum RewardType
    {
        None,
        Gold,
        Cash
    }

    private UISprite cashIcon;

    private UISprite goldIcon;

    private UILabel rank;

    private UILabel rankRange;

    private UILabel rewardValue;

    private UISprite currentIcon;

    private UISlicedSprite currentBack;

    private UISlicedSprite currentBackLine;

    private void Awake()
    {
        this.cashIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Icon_Cash", false);
        this.goldIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Icon_Gold", false);
        this.rank = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Rank", false);
        this.rankRange = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "RankRange", false);
        this.rewardValue = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Value", false);
        this.currentIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Icon_my rank", false);
        this.currentBack = SundriesFunc.GetComponentInChildren<UISlicedSprite>(base.gameObject, "bg_current", false);
        this.currentBackLine = SundriesFunc.GetComponentInChildren<UISlicedSprite>(base.gameObject, "bg_current_Line", false);
    }

    public void SetInfo(int ranking, RankingRewardItem.RewardType rewardType, int value, bool currentRank = false)
    {
        this.cashIcon.enabled = false;
        this.goldIcon.enabled = false;
        switch (rewardType)
        {
            case RankingRewardItem.RewardType.Gold:
                this.goldIcon.enabled = true;
                break;
            case RankingRewardItem.RewardType.Cash:
                this.cashIcon.enabled = true;
                break;
        }
        this.rankRange.text = string.Empty;
        switch (ranking)
        {
            case 1:
                this.rank.text = string.Format("[F3A61B]{0}[-]", string.Format(Singleton<UIStringMng>.Instance.GetString(5716), ranking));
                this.rewardValue.text = string.Format("[F3A61B]{0:#,0}[-]", value);
                break;
            case 2:
                this.rank.text = string.Format("[68C519]{0}[-]", string.Format(Singleton<UIStringMng>.Instance.GetString(5716), ranking));
                this.rewardValue.text = string.Format("[68C519]{0:#,0}[-]", value);
                break;
            case 3:
                this.rank.text = string.Format("[5CBDF6]{0}[-]", string.Format(Singleton<UIStringMng>.Instance.GetString(5716), ranking));
                this.rewardValue.text = string.Format("[5CBDF6]{0:#,0}[-]", value);
                break;
            default:
                this.rank.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5716), ranking);
                this.rewardValue.text = string.Format("{0:#,0}", value);
                break;
        }
        this.currentIcon.enabled = currentRank;
        this.currentBack.enabled = currentRank;
        this.currentBackLine.enabled = currentRank;
    }

    public void SetInfo(int rankMin, int rankMax, RankingRewardItem.RewardType rewardType, int value, bool currentRank = false)
    {
        this.SetInfo(0, rewardType, value, currentRank);
        this.rank.text = string.Empty;
        this.rankRange.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5717), rankMin, rankMax);
    }
}
