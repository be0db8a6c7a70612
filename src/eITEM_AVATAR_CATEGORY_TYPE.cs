/// <summary>
/// Avatar categories HEAD, FACE and BACK at one to three, with MAX at four.
/// </summary>
public enum eITEM_AVATAR_CATEGORY_TYPE
{
	NONE,
	AVATAR_HEAD,
	AVATAR_FACE,
	AVATAR_BACK,
	MAX
}
