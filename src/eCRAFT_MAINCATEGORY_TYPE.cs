/// <summary>
/// Six numbered craft main categories after NONE, with values zero to six.
/// </summary>
public enum eCRAFT_MAINCATEGORY_TYPE
{
	NONE,
	MAINCATEGORY_1,
	MAINCATEGORY_2,
	MAINCATEGORY_3,
	MAINCATEGORY_4,
	MAINCATEGORY_5,
	MAINCATEGORY_6
}
