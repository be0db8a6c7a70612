/// <summary>
/// What a price is paid in (and what a purchase gives: the cash buy table's _PurchaseType and
/// _TradeType). The numbers are those of the same wealth in WealthType; the dragon stone is the
/// cash.
/// </summary>
public enum PurchaseType
{
	Gold		= 1,
	DragonStone	= 2,
	Key			= 3,
	RealMoney	= 6,
	Ticket		= 7,
}
