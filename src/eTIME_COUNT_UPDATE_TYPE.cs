/// <summary>
/// Two update modes: NORMAL is zero and PERIOD is one.
/// </summary>
public enum eTIME_COUNT_UPDATE_TYPE
{
	NORMAL,
	PERIOD
}
