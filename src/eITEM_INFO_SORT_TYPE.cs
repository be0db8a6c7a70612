/// <summary>
/// Sort orders BASIC to SUBTYPE at one to six, with MAX at seven.
/// </summary>
public enum eITEM_INFO_SORT_TYPE
{
	NONE,
	BASIC,
	GRADE,
	POWER,
	UPGRADE,
	TYPE,
	SUBTYPE,
	MAX
}
