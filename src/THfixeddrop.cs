/// <summary>
/// Serializable ITableHeader row: fixed drop id, group, item and balance grade, _NoDrop, lucky
/// rate, loop count, stack range, reckoning and base drop rate.
/// </summary>
[System.Serializable]
public class THfixeddrop : ITableHeader
{
	public int _FixedDropID;
	public int _Group;
	public int _ItemID;
	public int _ItemBalanceGrade;
	public int _NoDrop;
	public int _LuckyRate;
	public int _DropLoopCount;
	public int _MinStack;
	public int _MaxStack;
	public int _RateReckoning;
	public int _BaseDropRate;
}
