/// <summary>
/// Village/HARVEST: what a nourish structure of the player's village has grown, once its time is
/// up, is taken into the inventory; its worker is free again.
/// </summary>
public class DnReqVillageHarvest
{
	public long		m_nStructureUnique;
}
