/// <summary>
/// Serializable ITableHeader row: class, class count, item id and item count.
/// </summary>
[System.Serializable]
public class THclasscost : ITableHeader
{
	public int _Class;
	public int _ClassCount;
	public int _ItemID;
	public int _ItemCount;
}
