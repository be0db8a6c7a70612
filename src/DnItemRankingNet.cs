/// <summary>
/// One place of an item ranking: its rank, the account that holds the item (and its nickname),
/// the character that wears it (0 when it lies in the bag) and the item.
/// </summary>
public class DnItemRankingNet
{
	public int			m_nRank;
	public long			m_nAccountUnique;
	public char[]		m_szNickName = new char[20];
	public long			m_nCharacterUnique;
	public DnItemNet	m_kItem = new DnItemNet();
}
