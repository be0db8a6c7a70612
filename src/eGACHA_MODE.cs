/// <summary>
/// Gacha modes, with NONE at zero and STAR, CASH and GOLD at one to three.
/// </summary>
public enum eGACHA_MODE
{
	NONE,
	STAR,
	CASH,
	GOLD
}
