/// <summary>
/// Costume categories: NONE is zero, MEN is one and WOMEN is two.
/// </summary>
public enum eCOSTUME_CATEGORY_TYPE
{
	NONE,
	MEN,
	WOMEN
}
