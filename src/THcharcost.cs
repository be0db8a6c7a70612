/// <summary>
/// Serializable ITableHeader row: character count, class, item id and item count.
/// </summary>
[System.Serializable]
public class THcharcost : ITableHeader
{
	public int _CharCount;
	public int _Class;
	public int _ItemID;
	public int _ItemCount;
}
