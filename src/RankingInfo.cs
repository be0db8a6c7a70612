/// <summary>
/// One row of a ranking: the account, its nickname and team level, the character that ranks (its
/// class, level and nickname) and the points.
/// </summary>
public class RankingInfo
{
	public long		m_nAccountUnique;
	public char[]	m_szNickName = new char[20];
	public short	m_nTeamLevel;
	public byte		m_nCharJobCode;
	public byte		m_nCharLevel;
	public char[]	m_szCharNickNmae = new char[20];
	public int		m_nPoint;
}
