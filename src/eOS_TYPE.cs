/// <summary>
/// OS kinds: E_NONE is zero, E_ANDROID is one and E_IOS is two.
/// </summary>
public enum eOS_TYPE
{
	E_NONE,
	E_ANDROID,
	E_IOS
}
