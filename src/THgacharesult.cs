/// <summary>
/// Serializable ITableHeader row: reset gold, needed goods type and value, and grade board and item
/// slot ids, each with a rate and a bonus rate.
/// </summary>
[System.Serializable]
public class THgacharesult : ITableHeader
{
	public int _ResetNeedGoldValue;
	public int _NeedGoodsType;
	public int _NeedGoodsValue;
	public int _GradeBoardID;
	public int _GradeBoardRate;
	public int _GradeBoardBonusRate;
	public int _ItemSlotID;
	public int _ItemSlotRate;
	public int _ItemSlotBonusRate;
}
