/// <summary>
/// Serializable ITableHeader row: minimum and maximum level difference, item grade and a cash
/// amount.
/// </summary>
[System.Serializable]
public class THcashdungeonitemget : ITableHeader
{
	public int _MinLVDiff;
	public int _MaxLVDiff;
	public int _ItemGrade;
	public int _Cash;
}
