/// <summary>
/// Serializable ITableHeader row: storey, rank type and count, key, cash, gold and star results,
/// and a result item with rate, amount, seed flag and icon name.
/// </summary>
[System.Serializable]
public class THdungeonclearrankresult : ITableHeader
{
	public int _DungeonStorey;
	public int _RankType;
	public int _RankCount;
	public int _ResultCash;
	public int _ResultGold;
	public int _Key;
	public int _ResultStar;
	public int _ResultItemRate;
	public int _ResultItemID;
	public int _ResultItemAmount;
	public bool _ResultItemSeedYN;
	public string _ResultItemTypeIconName = string.Empty;
}
