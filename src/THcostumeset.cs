/// <summary>
/// Serializable ITableHeader row: four object names, a name id, and int back, mask and hat costume
/// set entries.
/// </summary>
[System.Serializable]
public class THcostumeset : ITableHeader
{
	public string _ObjectName1 = string.Empty;
	public string _ObjectName2 = string.Empty;
	public string _ObjectName3 = string.Empty;
	public string _ObjectName4 = string.Empty;
	public int _Name;
	public int _CostumeSet_Back;
	public int _CostumeSet_Mask;
	public int _CostumeSet_Hat;
}
