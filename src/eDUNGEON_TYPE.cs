/// <summary>
/// Dungeon kinds, from NONE at zero to ELITE at five.
/// </summary>
public enum eDUNGEON_TYPE
{
	NONE,
	NORMAL,
	RAID,
	TUTORIAL,
	NEST,
	ELITE
}
