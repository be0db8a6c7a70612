/// <summary>
/// Serializable ITableHeader row: category, free item code, item type, id and count, an on/off flag
/// and a description.
/// </summary>
[System.Serializable]
public class THfreecharge : ITableHeader
{
	public int _CategoryID;
	public string _FreeItemCode = string.Empty;
	public int _ItemType;
	public int _ItemID;
	public int _Count;
	public bool _OnOff;
	public int _Description;
}
