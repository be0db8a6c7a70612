/// <summary>
/// Serializable ITableHeader row: item id, count, seed, grade and balance grade.
/// </summary>
[System.Serializable]
public class THbasicitem : ITableHeader
{
	public int _ItemID;
	public int _Count;
	public int _Seed;
	public int _Grade;
	public int _BalanceGrade;
}
