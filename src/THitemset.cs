/*
 * Holds one record of int fields, all starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THitemset : ITableHeader {
	public int _Name = 0;
	/// <summary>
	/// Each equipment field is followed by a _DungeonID field numbered 1 through 8, so the pairs
	/// line up only by position.
	/// </summary>
	public int _WeaponType1 = 0;
	public int _DungeonID1 = 0;
	public int _WeaponType2 = 0;
	public int _DungeonID2 = 0;
	public int _WeaponType3 = 0;
	public int _DungeonID3 = 0;
	public int _Helmet = 0;
	public int _DungeonID4 = 0;
	public int _Armor = 0;
	public int _DungeonID5 = 0;
	public int _Gloves = 0;
	public int _DungeonID6 = 0;
	public int _Ring = 0;
	public int _DungeonID7 = 0;
	public int _Necklace = 0;
	public int _DungeonID8 = 0;
	public int _Piece2 = 0;
	public int _Piece3 = 0;
	public int _Piece4 = 0;
	public int _Piece5 = 0;
	public int _Piece6 = 0;
}
