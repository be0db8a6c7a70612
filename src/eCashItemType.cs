/// <summary>
/// Cash item kinds counted from zero: Monthly, Package, Single, Event.
/// </summary>
public enum eCashItemType
{
	Monthly,
	Package,
	Single,
	Event
}
