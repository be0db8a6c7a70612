/// <summary>
/// Byte-backed bag categories, where MAX is 5, one past the last category.
/// </summary>
public enum eBAG_CATEGORY_TYPE : byte
{
	NONE = 0,
	ITEM_EQUIP,
	ITEM_CRAFT,
	ITEM_PURCHASE,
	ITEM_ETC,
	MAX
}
