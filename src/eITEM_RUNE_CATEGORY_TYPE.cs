/// <summary>
/// Rune categories NORMAL at one and AWAKEN at two, with MAX at three.
/// </summary>
public enum eITEM_RUNE_CATEGORY_TYPE
{
	NONE,
	RUNE_NORMAL,
	RUNE_AWAKEN,
	MAX
}
