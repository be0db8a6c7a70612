/// <summary>
/// Serializable ITableHeader row: category, _IAPID and _BillingProductID strings, purchase type and
/// float price, trade and bonus fields, VIP points and an item id.
/// </summary>
[System.Serializable]
public class THcashbuy : ITableHeader
{
	public int _CategoryID;
	public string _IAPID = string.Empty;
	public string _IconName = string.Empty;
	public int _Name;
	public int _Description;
	public string _BillingProductID = string.Empty;
	public int _PurchaseType;
	public float _PurchasePrice;
	public int _TradeType;
	public float _TradeValue;
	public float _BonusValue;
	public int _BonusType;
	public float _BonusValue2;
	public int _BonusDaily;
	public int _VipPoint;
	public int _ItemID;
}
