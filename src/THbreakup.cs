/// <summary>
/// Serializable ITableHeader row: item type, subtype and grade, plus a result item id with minimum
/// and maximum amounts.
/// </summary>
[System.Serializable]
public class THbreakup : ITableHeader
{
	public int _ItemType;
	public int _ItemSubType;
	public int _ItemGrade;
	public int _ResultItemID;
	public int _ResultItemAmount_Min;
	public int _ResultItemAmount_Max;
}
