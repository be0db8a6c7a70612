/// <summary>
/// Serializable ITableHeader row: name id, icon, gold cost and a state result id.
/// </summary>
[System.Serializable]
public class THfarmelement : ITableHeader
{
	public int _Name;
	public string _Icon = string.Empty;
	public int _CostGold;
	public int _StateResultID;
}
