/// <summary>
/// Serializable ITableHeader row: a main and a sub category, each with its own id, name and icon,
/// plus a font color string.
/// </summary>
[System.Serializable]
public class THcraftcategory : ITableHeader
{
	public int _MainCategory;
	public int _MainName;
	public string _MainIcon = string.Empty;
	public string _FontColor = string.Empty;
	public int _SubCategory;
	public int _SubName;
	public string _SubIcon = string.Empty;
}
