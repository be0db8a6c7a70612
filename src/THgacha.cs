/// <summary>
/// Serializable ITableHeader row: grade board and item slot ids, rate, wealth type and amount, and
/// a treasure class.
/// </summary>
[System.Serializable]
public class THgacha : ITableHeader
{
	public int _GradeBoardID;
	public int _ItemSlotID;
	public int _Rate;
	public int _WealthType;
	public int _WealthAmount;
	public int _TreasureClassID;
}
