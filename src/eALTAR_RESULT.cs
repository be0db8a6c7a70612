/// <summary>
/// Four altar outcomes counted from zero: WIN, LOSE, FAIL, CLEAR.
/// </summary>
public enum eALTAR_RESULT
{
	WIN = 0,
	LOSE,
	FAIL,
	CLEAR
}
