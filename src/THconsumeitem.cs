/// <summary>
/// Serializable ITableHeader row holding a single int, _Value.
/// </summary>
[System.Serializable]
public class THconsumeitem : ITableHeader
{
	public int _Value;
}
