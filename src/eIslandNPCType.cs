/// <summary>
/// Island NPC kinds, from NONE at zero to GATE at six.
/// </summary>
public enum eIslandNPCType
{
	NONE,
	SHOP,
	BOARD,
	NPC_1,
	NPC_2,
	NPC_3,
	GATE
}
