/// <summary>
/// Fixed values of the game's rules.
/// </summary>
public static class GameModifire
{
	// The table ID of the first regular treasure box; box i of the login reply is this + i.
	public const int REGULAR_TREASURE_BOX_TABLE_ID = 1;
}
