/// <summary>
/// Four numbered craft main categories after NONE, with values zero to four.
/// </summary>
public enum eCRAFT_MAINCATEGORY_TYPE_RE
{
	NONE,
	MAINCATEGORY_1,
	MAINCATEGORY_2,
	MAINCATEGORY_3,
	MAINCATEGORY_4
}
