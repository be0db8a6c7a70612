/// <summary>
/// Byte-backed dungeon results: NONE is 0, CLEAR is 1 and GIVE_UP is 2.
/// </summary>
public enum eDUNGEON_RESULT : byte
{
	NONE,
	CLEAR,
	GIVE_UP
}
