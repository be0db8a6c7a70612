/// <summary>
/// Enchant categories at one to four after NONE, with MAX at five.
/// </summary>
public enum eITEM_ENCHANT_CATEGORY_TYPE
{
	NONE,
	ENCHANT_ITEM_WEAPON,
	ENCHANT_ITEM_GUARD,
	ENCHANT_ITEM_ACCE,
	ENCHANT_ITEM_JEWEL,
	MAX
}
