/// <summary>
/// The answer to a search (DnResSearchSearch): what was searched for and what was found, given to
/// the functions that wait for searches of its mode (SearchTask.AddFunction).
/// </summary>
public class SearchInfo
{
	public DnRanking.eSEARCH_MODE m_eSearchMode;
	public long m_nSearchKey;
	public long m_nRanking;
	public long m_nResult1;
	public long m_nResult2;

	public SearchInfo()
	{
	}

	public SearchInfo( DnResSearchSearch kResponse )
	{
		m_eSearchMode = (DnRanking.eSEARCH_MODE)kResponse.m_nSearchMode;
		m_nSearchKey = kResponse.m_nSearchKey;
		m_nRanking = kResponse.m_nRanking;
		m_nResult1 = kResponse.m_nResult1;
		m_nResult2 = kResponse.m_nResult2;
	}
}
