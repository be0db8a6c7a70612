/// <summary>
/// Serializable ITableHeader row of five numbered parameters, each stored both as an int and as a
/// float.
/// </summary>
[System.Serializable]
public class THdefaultskill : ITableHeader
{
	public int _Param1Int;
	public float _Param1Float;
	public int _Param2Int;
	public float _Param2Float;
	public int _Param3Int;
	public float _Param3Float;
	public int _Param4Int;
	public float _Param4Float;
	public int _Param5Int;
	public float _Param5Float;
}
