/// <summary>
/// Serializable ITableHeader row of three ints: item grade, balance grade and affix balance value.
/// </summary>
[System.Serializable]
public class THaffixbalancevalue : ITableHeader
{
	public int _ItemGrade;
	public int _ItemBalanceGrade;
	public int _AffixBalanceValue;
}
