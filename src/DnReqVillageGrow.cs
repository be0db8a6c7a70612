/// <summary>
/// Village/GROW: a worker of the player's village is to grow an element (a "farmelement" row) on a
/// nourish structure of it; the server picks an idle worker and takes the element's gold.
/// </summary>
public class DnReqVillageGrow
{
	public long		m_nStructureUnique;
	public int		m_nElementID;
}
