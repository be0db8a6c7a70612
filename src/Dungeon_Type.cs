/// <summary>
/// The kinds of dungeon that the nest and raid screens look up by the dungeonset table's
/// _DungeonType; the numbers are those of eDUNGEON_TYPE.
/// </summary>
public enum Dungeon_Type
{
	RAID = 2,
	NEST = 4,
}
