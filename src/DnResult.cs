/// <summary>
/// Results of the exchange (the market). SUCCESS is DnProtocol.eResult.SUCCESS; the others are
/// the exchange's own refusals of a buy, numbered after its main command (11).
/// </summary>
public enum DnResult
{
	SUCCESS				= 2147483547,
	RESERVE_BUY_PRODUCT	= 1110000001,	// the product is held by another buy: try again
	RESERVE_BUY			= 1110000002,	// the buy could not hold the money it needs
}
