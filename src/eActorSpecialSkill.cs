/// <summary>
/// The skills that every class has, by the id that follows the class's thousand (a skill id is
/// ActorType * 1000 + this number). The stun is 201 (PlayerPvPBehaveAttackType1); the evade
/// takes the first number of the hundred before it.
/// </summary>
public enum eActorSpecialSkill
{
	SPECIAL_SKILL_ID_EVADE	= 101,
}
