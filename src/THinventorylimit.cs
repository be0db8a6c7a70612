/// <summary>
/// Serializable ITableHeader row of two ints: gold and cash upgrade costs.
/// </summary>
[System.Serializable]
public class THinventorylimit : ITableHeader
{
	public int _UpgradeCostGold;
	public int _UpgradeCostCash;
}
