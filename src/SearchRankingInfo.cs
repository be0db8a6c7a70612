/// <summary>
/// A searched place in a ranking: the account and its nickname, its place now and before (0 when
/// it had none), and the count it ranks by.
/// </summary>
public class SearchRankingInfo : SearchInfo
{
	public long m_nAccountUnique;
	public char[] m_szNickName = new char[20];
	public long m_nCurrentRanking;
	public long m_nPrevRanking;
	public long m_nCount;
}
