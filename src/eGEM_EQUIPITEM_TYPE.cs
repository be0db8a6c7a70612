/// <summary>
/// Gem equip kinds, with NONE at zero and WEAPON, GUARD and ACCE at one to three.
/// </summary>
public enum eGEM_EQUIPITEM_TYPE
{
	NONE,
	EQUIP_ITEM_WEAPON,
	EQUIP_ITEM_GUARD,
	EQUIP_ITEM_ACCE
}
