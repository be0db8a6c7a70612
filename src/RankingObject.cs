/// <summary>
/// Shows one row of a ranking list, with one child view for each RankingUI.Type from Power up to
/// Max. Set stores the owning UI, the ranking entry and the rank, then calls Disp. Disp shows only
/// the child whose type matches the UI's current type and lets that child fill its labels. A click
/// passes this row to selectCB.
/// </summary>
public class RankingObject : UnityEngine.MonoBehaviour
{
    #region var
    RankingUI rankingUI;
    public Callback<RankingObject> selectCB;
    /// <summary>
    /// Slots are indexed by the type's int value, and Awake initialises each one from Power to Max
    /// - 1, so those slots must be assigned in the inspector or Awake throws.
    /// </summary>
    public RankingObject_Child[] childs = new RankingObject_Child[(int)RankingUI.Type.Max];

    public RankingInfo rankInfo { get; private set; }
    public int rank { get; private set; }
    /// <summary>
    /// Reads None until Set has given the row an entry.
    /// </summary>
    public RankingUI.Type type { get { return rankInfo != null ? rankingUI.curType : RankingUI.Type.None; } }
    #endregion

    #region override
    void Awake()
    {
        for (RankingUI.Type type = RankingUI.Type.Power; type < RankingUI.Type.Max; type = (RankingUI.Type)(type + 1))
            childs[(int)type].Init(this, type);
    }
    #endregion

    #region func
    public void Set(RankingUI getRankingUI, RankingInfo getRankInfo, int getRank)
    {
        rankingUI = getRankingUI;
        rankInfo = getRankInfo;
        rank = getRank;

        Disp();
    }

    public void Disp()
    {
        // Disp reads rankingUI, so it works only after Set has run.
        for (int i = 0; i < childs.Length; ++i)
            childs[i].SetActive(childs[i].type == rankingUI.curType);

        childs[(int)rankingUI.curType].Disp();
    }
    #endregion

    #region event
    void OnClick()
    {
        if (selectCB != null)
            selectCB.Invoke(this);
    }
    #endregion
}
