/// <summary>
/// Serializable ITableHeader row with THbasicitem's fields plus _ClassID and _Socket.
/// </summary>
[System.Serializable]
public class THbasicparts : ITableHeader
{
	public int _ClassID;
	public int _ItemID;
	public int _Count;
	public int _Seed;
	public int _Grade;
	public int _BalanceGrade;
	public int _Socket;
}
