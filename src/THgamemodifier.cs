/// <summary>
/// Serializable ITableHeader row holding one int, _Value, the same shape as THconsumeitem.
/// </summary>
[System.Serializable]
public class THgamemodifier : ITableHeader
{
	public int _Value;
}
