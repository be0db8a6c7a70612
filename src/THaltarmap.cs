/// <summary>
/// Serializable ITableHeader row of scene strings (object, environments, ambient color, skybox, fog
/// color, BGM), a rate, fog density, and _FogEnable as an int, not a bool.
/// </summary>
[System.Serializable]
public class THaltarmap : ITableHeader
{
	public int _Rate;
	public string _ObjectName = string.Empty;
	public string _PlayerEnvironment = string.Empty;
	public string _Environment = string.Empty;
	public string _AmbientColor = string.Empty;
	public string _Skybox = string.Empty;
	public string _FogColor = string.Empty;
	public float _FogDensity;
	public string _BGM = string.Empty;
	public int _FogEnable;
}
