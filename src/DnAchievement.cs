/// <summary>
/// An achievement (mission) of the player.
/// </summary>
public class DnAchievement
{
	// How long an achievement runs before it resets.
	public enum ePERIOD
	{
		NONE,
		DAY,
		INFINITY,
	}
}
