/// <summary>
/// Monthly goods: NONE is zero, the 15-day kind is one and the 30-day kind is two.
/// </summary>
public enum eMONTHLY_GOODS
{
	NONE,
	MONTHLY_DAY_15,
	MONTHLY_DAY_30
}
