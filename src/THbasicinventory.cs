/// <summary>
/// Serializable ITableHeader row of three ints: class id, item id and count.
/// </summary>
[System.Serializable]
public class THbasicinventory : ITableHeader
{
	public int _ClassID;
	public int _ItemID;
	public int _Count;
}
