/// <summary>
/// Event kinds with gaps: E_ATTENDANCE is 200, E_BUFF is 300 and E_MAX is 301.
/// </summary>
public enum eEVENT_TYPE
{
	E_NONE,
	E_ATTENDANCE = 200,
	E_BUFF = 300,
	E_MAX
}
