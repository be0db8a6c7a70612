/*
 * Holds int fields that start at 0: plate and rune IDs, four numbered material item and amount
 * pairs, and _NeedGold. The pairs match only by number.
 */
using System;

[Serializable]
public class THrunerecipe : ITableHeader {
	public int _PlateID = 0;
	public int _RuneID = 0;
	public int _Material1_ItemID = 0;
	public int _Material1_Amount = 0;
	public int _Material2_ItemID = 0;
	public int _Material2_Amount = 0;
	public int _Material3_ItemID = 0;
	public int _Material3_Amount = 0;
	public int _Material4_ItemID = 0;
	public int _Material4_Amount = 0;
	public int _NeedGold = 0;
}
