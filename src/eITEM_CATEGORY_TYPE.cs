/// <summary>
/// Item categories: NONE is zero, GEM is one and BLAZON is two.
/// </summary>
public enum eITEM_CATEGORY_TYPE
{
	NONE,
	GEM,
	BLAZON
}
