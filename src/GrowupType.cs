/// <summary>
/// The growup table's _Type: what a number of stage stars opens. The numbers are those of
/// StarGuideUI.ShortcutType, to which the star guide casts the same column.
/// </summary>
public enum GrowupType
{
	Party			= 1,	// party member slots
	Friend			= 4,	// friend list size
	PVPTagOpen		= 12,	// the tag match arena
	AltarOfDragon	= 13,	// the altar of the dragon
}
