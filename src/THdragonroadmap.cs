/// <summary>
/// Serializable ITableHeader row holding fog, ambient color, skybox, environment and music
/// settings; trailing comments name each field's column.
/// </summary>
[System.Serializable]
public class THdragonroadmap : ITableHeader
{
	public int _FogDensity; //FogDensity;
	public bool _FogEnable; //FogEnable;
	/// <summary>
	/// Its column is N, not ObjectName.
	/// </summary>
	public string _ObjectName = string.Empty; //N;
	public string _PlayerEnvironment = string.Empty; //PlayerEnvironment;
	public string _Environment = string.Empty; //Environment;
	public string _AmbientColor = string.Empty; //AmbientColor;
	public string _Skybox = string.Empty; //Skybox;
	public string _FogColor = string.Empty; //FogColor;
	public string _BGM = string.Empty; //BGM;
}
