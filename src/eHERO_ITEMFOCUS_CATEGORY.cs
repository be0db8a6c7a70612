/// <summary>
/// Six focus categories numbered from zero, where Count is 6, their number.
/// </summary>
public enum eHERO_ITEMFOCUS_CATEGORY
{
	Weapon,
	Guard,
	Acce,
	Head,
	Face,
	Back,
	Count
}
