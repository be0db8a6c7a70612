/// <summary>
/// Serializable ITableHeader row: item type and subtype with an inventory tab button number.
/// </summary>
[System.Serializable]
public class THinventapsetting : ITableHeader
{
	public int _ItemType;
	public int _ItemSubType;
	public int _InvenTapButtonNo;
}
