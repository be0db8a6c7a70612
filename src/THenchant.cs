/// <summary>
/// Serializable ITableHeader row: item grade, enchant type and count, gold and enchant EXP costs,
/// lucky and jackpot rates with moduli, and two success values.
/// </summary>
[System.Serializable]
public class THenchant : ITableHeader
{
	public int _ItemGrade;
	public int _EnchantType;
	public int _EnchantCount;
	public int _NeedGold;
	public int _NeedEnchantExp;
	public int _LuckyRate;
	public int _LuckyValueModulus;
	public int _JackpotRate;
	public int _JackpotModulus;
	public int _EnchantSuccessValue1;
	public int _EnchantSuccessValue2;
}
