/// <summary>
/// One screen of the old UI manager (UIMng). name is the prefab path under UI/. Each scene column
/// holds "show;3D[;beginDisable]" flags that UIMng.LoadUI splits at ';'; none is the column that
/// applies in every scene. depth pushes the screen's anchors toward the camera.
/// Serialized by field name, so these lowercase names must stay as spelled.
/// </summary>
[System.Serializable]
public class THui : ITableHeader
{
	public string	name		= string.Empty;

	public string	none		= string.Empty;

	public string	title		= string.Empty;

	public string	login		= string.Empty;

	public string	createCharacter		= string.Empty;

	public string	village		= string.Empty;

	public string	dungeon		= string.Empty;

	public string	tutorial		= string.Empty;

	public string	loading		= string.Empty;

	public string	pvp		= string.Empty;

	public string	altarofdragon		= string.Empty;

	public int		depth		= 0;
}
