/// <summary>
/// The animations of a screen of the newer UI generation (GeneralUI.co_Ani): its opening and its
/// closing.
/// </summary>
public enum AniEvent
{
	OPEN,
	CLOSE,
}
