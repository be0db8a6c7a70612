/// <summary>
/// Serializable ITableHeader row: a group id with object and action names.
/// </summary>
[System.Serializable]
public class THdeco : ITableHeader
{
	public int _GroupID;
	public string _ObjectName = string.Empty;
	public string _ActionName = string.Empty;
}
