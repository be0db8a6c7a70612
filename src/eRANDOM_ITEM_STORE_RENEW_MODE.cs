/// <summary>
/// Random store renew modes: NORMAL is zero, CASH is one and BUY_ALL is two.
/// </summary>
public enum eRANDOM_ITEM_STORE_RENEW_MODE
{
	NORMAL,
	CASH,
	BUY_ALL
}
