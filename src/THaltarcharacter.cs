/// <summary>
/// Serializable ITableHeader row with a _MustEnterYN flag and a gold amount.
/// </summary>
[System.Serializable]
public class THaltarcharacter : ITableHeader
{
	public bool _MustEnterYN;
	public int _Gold;
}
