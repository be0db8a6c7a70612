/// <summary>
/// Serializable ITableHeader row: clear condition and description, plus time, prop and monster
/// conditions.
/// </summary>
[System.Serializable]
public class THdungeonclear : ITableHeader
{
	public int _ClearCondition;
	public int _Description;
	public int _ClearTimeCondition;
	public int _ClearPropID;
	public int _ClearMonsterCondition;
	public int _ClearMonsterID;
}
