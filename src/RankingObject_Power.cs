/// <summary>
/// Power ranking row: after the shared rank and class icon, shows team level, the account name from
/// m_szNickName, character level as "Lv. N", the character name and points.
/// </summary>
public class RankingObject_Power : RankingObject_Child
{
    #region var
    public UILabel lblTeamLv;
    public UILabel lblUserID;
    public UILabel lblLv;
    public UILabel lblNickName;
    public UILabel lblPoint;
    #endregion

    #region override
    public override void Disp()
    {
        base.Disp();

        lblTeamLv.text = ro.rankInfo.m_nTeamLevel.ToString();
        lblUserID.text = new string(ro.rankInfo.m_szNickName);
        lblLv.text = string.Format("Lv. {0}", ro.rankInfo.m_nCharLevel);
        lblNickName.text = new string(ro.rankInfo.m_szCharNickNmae);
        lblPoint.text = ro.rankInfo.m_nPoint.ToString();
    }
    #endregion
}
