/// <summary>
/// Serializable ITableHeader row pairing an integer Name with an icon name.
/// </summary>
[System.Serializable]
public class THgesture : ITableHeader
{
	public int _Name; //Name;
	public string _IconName = string.Empty; //IconName;
}
