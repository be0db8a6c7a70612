/// <summary>
/// The classes of the player characters, by the ClassID that DnActorState keeps (1 to 4, in the
/// order of DnActorState.ActorType). The AI puts 1 and 3 in one fighting style and 2 and 4 in the
/// other, as PlayerPvPBehaveAttackType1 does with the plain numbers.
/// </summary>
public enum eActorClass
{
	ACTOR_CLASS_DECKARD			= 1,
	ACTOR_CLASS_CROSSBOW_ANGEL	= 2,
	ACTOR_CLASS_BERSERKER		= 3,
	ACTOR_CLASS_SPEAR_ASSASIN	= 4,
}
