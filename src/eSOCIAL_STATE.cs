/// <summary>
/// Social states, from NONE at zero to ALL at six.
/// </summary>
public enum eSOCIAL_STATE
{
	NONE,
	ALONE,
	TOGETHER,
	FOLLOWER,
	RECOMMEND,
	SEARCH,
	ALL
}
