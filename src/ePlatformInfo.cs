/// <summary>
/// Two platform kinds: PC is zero and MOBILE is one.
/// </summary>
public enum ePlatformInfo
{
	PC,
	MOBILE
}
