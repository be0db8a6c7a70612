/// <summary>
/// Byte-backed PvP results: NONE is 0, WIN is 1, LOSE is 2 and DRAW is 3.
/// </summary>
public enum ePVP_RESULT : byte
{
	NONE,
	WIN,
	LOSE,
	DRAW
}
