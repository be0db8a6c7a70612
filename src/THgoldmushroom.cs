/// <summary>
/// Serializable ITableHeader row: level limit, slot count, name id, and the _OwnReward and
/// _OtherReward ints.
/// </summary>
[System.Serializable]
public class THgoldmushroom : ITableHeader
{
	public int _LvLimit;
	public int _SlotCount;
	public int _Name;
	public int _OtherReward;
	public int _OwnReward;
}
