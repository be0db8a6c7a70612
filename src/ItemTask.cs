using System.Collections.Generic;

/// <summary>
/// The task of items: the treasure boxes and monthly goods the player holds.
/// </summary>
public class ItemTask : Task<ItemTask>
{
	// Treasure boxes by table ID.
	public Dictionary<int, DnTreasureBoxNet> m_dicTreasureNet = new Dictionary<int, DnTreasureBoxNet>();
	public List<DnMonthlyGoodsNet> m_arrMonthlyGoodsNet = new List<DnMonthlyGoodsNet>();

	public ItemTask()
	{
		Instance = this;
	}
}
