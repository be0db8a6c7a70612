/// <summary>
/// Monthly bonus values that equal their day counts, 15 and 30.
/// </summary>
public enum eMONTHLY_BONUS_DAY_VALUE
{
	DAY_15 = 15,
	DAY_30 = 30
}
