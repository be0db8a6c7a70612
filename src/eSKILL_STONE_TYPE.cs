/// <summary>
/// Skill stone kinds, holding only NONE at value zero.
/// </summary>
public enum eSKILL_STONE_TYPE
{
	NONE
}
