/// <summary>
/// Serializable ITableHeader row: drop object type with object, material and animation names.
/// </summary>
[System.Serializable]
public class THdropobjecttype : ITableHeader
{
	public int _DropObjectType;
	public string _DropObject = string.Empty;
	public string _DropObjectMaterial = string.Empty;
	public string _DropAnimation = string.Empty;
}
