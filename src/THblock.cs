/// <summary>
/// Serializable ITableHeader row: a block type with object and minimap names.
/// </summary>
[System.Serializable]
public class THblock : ITableHeader
{
	public int _BlockType;
	public string _ObjectName = string.Empty;
	public string _MinimapName = string.Empty;
}
