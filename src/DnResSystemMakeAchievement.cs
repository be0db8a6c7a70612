/// <summary>
/// Holds a result code, period, expiry data and achievements; the achievement array starts empty,
/// not null.
/// </summary>
public class DnResSystemMakeAchievement
{
    public int m_nResult;
    public byte m_nPeriod;
    public bool m_bExpire;
    public int m_nExpireDate;
    public DnAchievementNet[] m_kAchievement = new DnAchievementNet[0];
}
