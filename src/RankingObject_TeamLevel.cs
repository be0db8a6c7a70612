/// <summary>
/// Team-level ranking row: after the shared rank and class icon, shows team level, the account name
/// from m_szNickName, and points.
/// </summary>
public class RankingObject_TeamLevel : RankingObject_Child
{
    #region var
    public UILabel lblTeamLv;
    public UILabel lblUserID;
    public UILabel lblPoint;
    #endregion

    #region override
    public override void Disp()
    {
        base.Disp();

        lblTeamLv.text = ro.rankInfo.m_nTeamLevel.ToString();
        lblUserID.text = new string(ro.rankInfo.m_szNickName);
        lblPoint.text = ro.rankInfo.m_nPoint.ToString();
    }
    #endregion
}
