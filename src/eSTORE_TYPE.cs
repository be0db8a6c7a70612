/// <summary>
/// Store kinds with NONE last at five, so the zero default is PURCHASE.
/// </summary>
public enum eSTORE_TYPE
{
	PURCHASE,
	RANDOM,
	SINGLE,
	EVENT,
	FREE,
	NONE
}
