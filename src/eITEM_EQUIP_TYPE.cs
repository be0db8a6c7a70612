/// <summary>
/// Six equip slots numbered from zero, from Weapon to Necklace.
/// </summary>
public enum eITEM_EQUIP_TYPE
{
	Weapon,
	Helmet,
	Armor,
	Gloves,
	Ring,
	Necklace
}
