/// <summary>
/// Cash buy categories that start at six: MONTHLY is 6 and ONE_TIME is 7.
/// </summary>
public enum eCASH_BUY_CATEGORY
{
	MONTHLY = 6,
	ONE_TIME
}
