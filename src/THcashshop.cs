/// <summary>
/// Serializable ITableHeader row: name, description, icon, cash and gold amounts, category, item id
/// and two attribute-value pairs.
/// </summary>
[System.Serializable]
public class THcashshop : ITableHeader
{
	public int _Name;
	public int _Description;
	public string _IconName = string.Empty;
	public int _Cash;
	public int _Gold;
	public int _Category;
	public int _ItemID;
	public int _Attribute1;
	public int _AttributeValue1;
	public int _Attribute2;
	public int _AttributeValue2;
}
