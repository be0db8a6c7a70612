/// <summary>
/// Serializable ITableHeader row pairing a name string with an RGBA string.
/// </summary>
[System.Serializable]
public class THcolor : ITableHeader
{
	public string _Name = string.Empty;
	public string _RGBA = string.Empty;
}
