/// <summary>
/// NPC functions numbered from zero: TALK, BOARD, SHOP, ENTER_DUNGEON.
/// </summary>
public enum eNPCFunctionType
{
	TALK,
	BOARD,
	SHOP,
	ENTER_DUNGEON
}
