/// <summary>
/// Serializable ITableHeader row: an int emissive power with RGBA and emissive color strings.
/// </summary>
[System.Serializable]
public class THemissive : ITableHeader
{
	public int _EmissivePower;
	public string _RGBA = string.Empty;
	public string _EmissiveColor = string.Empty;
}
