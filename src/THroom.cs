/*
 * Holds room size, rotation and four gate slots; strings start empty and ints start at 0.
 */
using System;

[Serializable]
public class THroom : ITableHeader {
	public string _ObjectName = string.Empty;
	public string _MinimapName = string.Empty;
	public int _Width = 0;
	public int _Height = 0;
	public int _RotateType = 0;
	/// <summary>
	/// Each gate pairs an int direction with a string position, matched by number 1 to 4.
	/// </summary>
	public int _Gate1Dir = 0;
	public string _Gate1Pos = string.Empty;
	public int _Gate2Dir = 0;
	public string _Gate2Pos = string.Empty;
	public int _Gate3Dir = 0;
	public string _Gate3Pos = string.Empty;
	public int _Gate4Dir = 0;
	public string _Gate4Pos = string.Empty;
}
