/// <summary>
/// Timed counter kinds at one to seven after NONE, with MAX at eight.
/// </summary>
public enum eTIME_COUNT
{
	NONE,
	KEY,
	PVP,
	CLEAR_INSTANCE,
	ALTAR_DRAGON,
	TREASURE_BOX,
	RAID,
	NEST,
	MAX
}
