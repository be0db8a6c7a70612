/// <summary>
/// Serializable ITableHeader row: dungeon and item ids, item type, subtype, grade, set flag and
/// level range.
/// </summary>
[System.Serializable]
public class THdungeonitemdrop : ITableHeader
{
	public int _DungeonID;
	public int _ItemID;
	public int _ItemType;
	public int _ItemSubType;
	public int _ItemGrade;
	public bool _SetYN;
	public int _MinLV;
	public int _MaxLv;
}
