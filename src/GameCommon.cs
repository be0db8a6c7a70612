/// <summary>
/// Definitions shared by the game's screens.
/// </summary>
public class GameCommon
{
	// What a gacha result that is not an item gives (its seed); the numbers follow WealthType's
	// (gold 1, cash 2, key 3, star 4), which these stand beside in GachaItem.
	public enum eADDITION_TYPE
	{
		NONE		= 0,
		GOLD		= 1,
		MONEY		= 2,
		TICKET		= 3,
		STAR_POINT	= 4,
	}
}
