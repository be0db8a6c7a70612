/// <summary>
/// Village/BUY_DECO: the decorations (a "deco" row a part) and paints (a "color" row a slot) that a
/// house of the player's village is to own from now on, as they were tried on it.
/// </summary>
public class DnReqVillageBuyDeco
{
	public long		m_nStructureUnique;
	public int[]	m_nPartID = new int[DnResVillageStructureInfo.MAX_PARTS_NUM];
	public int[]	m_nColorID = new int[DnResVillageStructureInfo.MAX_COLOR_NUM];
}
