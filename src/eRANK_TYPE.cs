public enum eRANK_TYPE : byte
{
	NONE,
	CHARACTER_POINT_TOTAL,
	TEAM_LEVEL,
	DUNGEON_CLEAR_RANK_WORLD,
	PVP_TAGMATCH = 7,
	/// <summary>
	/// MAX is 8, one past PVP_TAGMATCH, and the values 4 to 6 have no name.
	/// </summary>
	MAX,
	MAX_TYPE = MAX
}
