/// <summary>
/// Holds the clear count, team experience, gold and bonus-gold amounts, and result items; the item
/// array starts empty, not null.
/// </summary>
public class DnDungeonImmediateClearNet
{
    public int		m_nClearCnt;      // 클리어 수
	public short 	m_nTeamExp;
    public int       m_nAddGold;
    public int       m_nBonusVipGold;
    public int       m_nBonusBuffGold;
    public DnItemNet[]    m_kResultItems = new DnItemNet[0];
}
