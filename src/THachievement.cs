/// <summary>
/// Serializable ITableHeader row of plain fields: order, icon and _PID strings, period, type and
/// level ints, a prerequisite, a target count, reward type, item and value, and the start, ing,
/// clear and limit operation ids.
/// </summary>
[System.Serializable]
public class THachievement : ITableHeader
{
	public int _Orderno;
	public string _Icon = string.Empty;
	public string _PID = string.Empty;
	public int _Period;
	public int _Mtype;
	public int _Type;
	public int _Level;
	public int _Limit;
	public int _Name;
	public int _SubName;
	public int _PreAchievement;
	public int _SpecialTargetID;
	public int _TargetCount;
	public int _RewardType;
	public int _RewardItemID;
	public int _RewardValue;
	public int _Parameter1;
	public int _LinkID;
	public int _NpcID;
	public int _StartOperID;
	public int _IngOperID;
	public int _ClearOperID;
	public int _LimitOperID;
}
