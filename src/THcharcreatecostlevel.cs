/// <summary>
/// Serializable ITableHeader row holding only the int _CostCash.
/// </summary>
[System.Serializable]
public class THcharcreatecostlevel : ITableHeader
{
	public int _CostCash;
}
