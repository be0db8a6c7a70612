/// <summary>
/// The answer to Village/BUY_DECO: the house as it is now and the gold and cash the player has left.
/// </summary>
public class DnResVillageBuyDeco
{
	public int		m_nResult;
	public long		m_nResultGold;
	public int		m_nResultChargeCash;
	public int		m_nResultGameCash;
	public DnResVillageStructureInfo.StructureNet m_kStructure = new DnResVillageStructureInfo.StructureNet();
}
