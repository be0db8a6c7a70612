/// <summary>
/// ITableHeader row: item level and grade, a bless rate, a success rate bonus, and three mineral id
/// and count pairs.
/// </summary>
public class THenchantbless : ITableHeader
{
	public int _ItemLV;
	public int _ItemGrade;
	public int _EnchatBlessRate;
	public int _EnchatSuccessRateBonus;
	public int _NeedMineral_1;
	public int _NeedMineralCount_1;
	public int _NeedMineral_2;
	public int _NeedMineralCount_2;
	public int _NeedMineral_3;
	public int _NeedMineralCount_3;
}
