/*
 * Holds one record of int, float, bool and string fields, each starting at its type's zero or
 * string.Empty, with no behavior.
 */
using System;

[Serializable]
public class THmonsterbook : ITableHeader {
	public int _ThemeGroupID = 0;
	public int _MonsterID = 0;
	public string _Image = string.Empty;
	public string _SmallBorder = string.Empty;
	public int _Level = 0;
	public int _Description = 0;
	public int _MonsterGrade = 0;
	public float _Scale = 0;
	public int _Mastery = 0;
	public int _StateType = 0;
	public int _StateResultID = 0;
	public string _BackgroundEffect_01 = string.Empty;
	public string _BackgroundEffect_02 = string.Empty;
	public int _DungeonID = 0;
	public int _Gold = 0;
	public int _Cash = 0;
	/// <summary>
	/// _ItemID, _ItemAmount and _ItemSeedYN sit side by side as separate fields, and here
	/// _ItemSeedYN is a real bool.
	/// </summary>
	public int _ItemID = 0;
	public int _ItemAmount = 0;
	public bool _ItemSeedYN = false;
	public int _TreasureClassID = 0;
	public int _TreasureName = 0;
}
