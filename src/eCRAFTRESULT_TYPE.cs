/// <summary>
/// Craft result kinds, from NONE at zero to BREAKUP at four.
/// </summary>
public enum eCRAFTRESULT_TYPE
{
	NONE,
	DEFAULT_RESULT,
	SPECIAL_RESULT,
	FAIL,
	BREAKUP
}
