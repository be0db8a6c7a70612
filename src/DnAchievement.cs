/// <summary>
/// An achievement (mission) of the player: the kinds that the achievement table (THachievement)
/// and the packets name by number.
/// </summary>
public class DnAchievement
{
	// How long an achievement runs before it resets (THachievement._Period, the packets' m_nPeriod).
	public enum ePERIOD
	{
		NONE,
		DAY,
		INFINITY,
	}

	// What an achievement gives (THachievement._RewardType, THrandombox._RewardType). The order
	// follows the reward switches of PvpRewardRankItem and AchievementClearUI; the numbers are
	// not shown anywhere.
	public enum eREWARD_TYPE
	{
		NONE,
		GOLD,
		CASH,
		KEY,
		TEAM_LEVEL,
		STAR,
		ITEM,
	}

	// What the player does that counts toward an achievement (THachievement._Type, the
	// m_nAchievementType of DnReqSystemAchievementComplete). Numbers not shown anywhere.
	public enum eTYPE
	{
		NONE,
		GACHA,
		GACHA_USE_CASH,
		TAKE_EPIC_ITEM,
		TAKE_RARE_ITEM,
		TAKE_UNIQUE_ITEM,
		VISIT,				// the server counts it as the account logs in
	}

	// The screen an achievement's "go" button leads to (THachievement._Mtype). Numbers not shown
	// anywhere.
	public enum eMoveType
	{
		NONE,
		MAKE_ETC,
		MAKE_GEM,
		MAKE_RUNE,
		MAKE_SET,
		SHOP_BLACKMARKET,
		SHOP_COSTUME_NORMAL,
		SHOP_COSTUME_SP,
		SHOP_HEART_ABRASIVE,
		SHOP_HEART_MATERIAL,
		SHOP_SPECIAL,
	}
}
