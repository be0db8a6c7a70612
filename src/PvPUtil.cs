/// <summary>
/// Numbers shared by the PvP screens.
/// </summary>
public static class PvPUtil
{
	// The characters a player brings to a tag match.
	public const int PVP_TAG_MEMBER_COUNT = 3;
}
