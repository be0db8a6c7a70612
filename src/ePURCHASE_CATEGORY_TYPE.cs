/// <summary>
/// Purchase categories, with NONE at zero and three kinds at one to three.
/// </summary>
public enum ePURCHASE_CATEGORY_TYPE
{
	NONE,
	DRAGONSTONE,
	KEY,
	TICKET
}
