/// <summary>
/// Wealth kinds where 9 and 10 have no name and VIP_Point is 11.
/// </summary>
public enum WealthType
{
	NONE = 0,
	Gold = 1,
	Cash = 2,
	Key = 3,
	Star = 4,
	Exp = 5,
	RealMoney = 6,
	Ticket = 7,
	ITEM = 8,
	VIP_Point = 11
}
