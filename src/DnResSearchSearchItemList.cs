/// <summary>
/// The reply to DnReqSearchSearchItemList: the items of the asked item's kind that players hold,
/// best first, one page of them, and the place of the asked item among them (0 when it has none).
/// </summary>
public class DnResSearchSearchItemList
{
	public int					m_nResult;
	public long					m_nItemSerialID;
	public short				m_nRequestPage;
	public short				m_nMaxPage;
	public int					m_nMyRank;
	public DnItemRankingNet[]	m_kRankings = new DnItemRankingNet[0];
}
