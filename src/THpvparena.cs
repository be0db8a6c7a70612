/*
 * Holds level bounds, an _IsLeague bool, six strings that start empty and an int _Rate; there are
 * no methods.
 */
using System;

[Serializable]
public class THpvparena : ITableHeader {
	public int _LevelMin = 0;
	public int _LevelMax = 0;
	public bool _IsLeague = false;
	public string _ObjectName = string.Empty;
	public string _PlayerEnvironment = string.Empty;
	public string _Environment = string.Empty;
	public string _AmbientColor = string.Empty;
	public string _Skybox = string.Empty;
	public string _BGM = string.Empty;
	public int _Rate = 0;
}
