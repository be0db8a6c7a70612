/// <summary>
/// Serializable ITableHeader row pairing a class id with a card id and card level.
/// </summary>
[System.Serializable]
public class THbasiccardinventory : ITableHeader
{
	public int _ClassID;
	public int _CardID;
	public int _CardLevel;
}
