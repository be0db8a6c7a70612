/// <summary>
/// Serializable ITableHeader row: an int tab type, a name id, and active and inactive icon names.
/// </summary>
[System.Serializable]
public class THfarmtabtype : ITableHeader
{
	public int _TabType;
	public int _Name;
	public string _ActiveIconName = string.Empty;
	public string _InactiveIconName = string.Empty;
}
