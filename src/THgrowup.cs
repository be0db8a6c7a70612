/// <summary>
/// Serializable ITableHeader row of ints: level, stage stars, VIP, gold, type, description and
/// value.
/// </summary>
[System.Serializable]
public class THgrowup : ITableHeader
{
	public int _Level;
	public int _StageStar;
	public int _VIP;
	public int _Gold;
	public int _Type;
	public int _Description;
	public int _Value;
}
