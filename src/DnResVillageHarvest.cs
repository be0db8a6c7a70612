/// <summary>
/// The answer to Village/HARVEST: the nourish harvested and the item that came into the inventory.
/// </summary>
public class DnResVillageHarvest
{
	public int		m_nResult;
	public long		m_nStructureUnique;
	public DnItemNet m_kItem = new DnItemNet();
}
