/// <summary>
/// Sub category ids at one to five after NONE at zero.
/// </summary>
public enum eSub_CATEGORY_TYPE
{
	NONE,
	CATEGORYID_1,
	CATEGORYID_2,
	CATEGORYID_3,
	CATEGORYID_4,
	CATEGORYID_5
}
