/// <summary>
/// Fixed values of the game's rules. Rates are in ten-thousandths (10000 = 100 %).
/// </summary>
public static class GameModifire
{
	// The table ID of the first regular treasure box; box i of the login reply is this + i.
	public const int REGULAR_TREASURE_BOX_TABLE_ID = 1;

	// Gold paid for each friend hired into a dungeon party.
	public const int COST_EMPLOY_PARTY = 1000;
	// Cash to renew the random market offer before its time.
	public const int RANDOM_ITEMSTORE_RESET_COST = 10;
	// Discount on the cash price of a gacha retry.
	public const int GACHA_CASH_DC_RATE = 2000;
	// Share of the enchant experience kept when an enchant fails.
	public const int ENCHANT_STACK_VALUE = 5000;
	// Items from this grade up, or from this enchant up, ask again before they are deleted.
	public const int ITEM_DELETE_GRADE = 3;
	public const int ITEM_DELETE_ENCHANT = 5;
	// How many friends may be deleted a day.
	public const int MAX_FRIEND_DELETE_COUNT = 10;
	// Hours an item stays on the exchange.
	public const int EXCHANGE_REGISTER_LIMIT_HOUR = 48;
	// Share of the dungeon experience that the relay characters get.
	public const int RELAY_CHARACTER_EXP_RATE = 5000;
	// PvP AI: the cool time before a skill may first be used, and the chance to step aside when no
	// target is in range.
	public const float PVP_SKILL_START_COOLTIME = 3f;
	public const int PVP_NONE_RANGE_MOVE_RANDOM_RATIO = 3000;
	// Dragon stones for standing a fallen party up again in a dungeon (Revival_UI_Item).
	public const int COST_DUNGEON_REVIVE = 10;
}
