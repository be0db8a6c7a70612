/// <summary>
/// Main categories, from NONE at zero to PURCHASE at four.
/// </summary>
public enum eMAIN_CATEGORY_TYPE
{
	NONE,
	SPECIAL,
	RANDOM,
	ITEM,
	PURCHASE
}
