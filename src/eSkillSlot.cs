/// <summary>
/// The skill slots of a player (MASkillUser.GetSlot): slot 0 holds the default attack, slot 1 the
/// tumble (the evade skill), slots 2 to 4 the three skills.
/// </summary>
public enum eSkillSlot
{
	SLOT_TRIBUTE	= 1,
	SLOT_SKILL1		= 2,
	SLOT_SKILL3		= 4,
}
