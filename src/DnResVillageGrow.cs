/// <summary>
/// The answer to Village/GROW: the work that has begun (which worker grows what on which nourish,
/// until when) and the gold the player has left.
/// </summary>
public class DnResVillageGrow
{
	public int		m_nResult;
	public long		m_nResultGold;
	public DnResVillageWorkStatus.WorkStatusNet m_kWork = new DnResVillageWorkStatus.WorkStatusNet();
}
