/// <summary>
/// Serializable ITableHeader row: category, type icon and class strings, result and special result
/// item ids, and previous and next equipment items. It also holds ten material id and amount pairs,
/// needed gold, _SuccessRate and _SpecialSuccessRate; any material slot left unset stays zero.
/// </summary>
[System.Serializable]
public class THcraftrecipe : ITableHeader
{
	public int _CategoryID;
	public string _TypeIcon = string.Empty;
	public string _Class = string.Empty;
	public int _Result_ItemID;
	public int _ItemSubType;
	public int _SpecialResult_ItemID;
	public int _PrevEquipItem;
	public int _NextEquipItem;
	public int _Material1_ItemID;
	public int _Material1_Amount;
	public int _Material2_ItemID;
	public int _Material2_Amount;
	public int _Material3_ItemID;
	public int _Material3_Amount;
	public int _Material4_ItemID;
	public int _Material4_Amount;
	public int _Material5_ItemID;
	public int _Material5_Amount;
	public int _Material6_ItemID;
	public int _Material6_Amount;
	public int _Material7_ItemID;
	public int _Material7_Amount;
	public int _Material8_ItemID;
	public int _Material8_Amount;
	public int _Material9_ItemID;
	public int _Material9_Amount;
	public int _Material10_ItemID;
	public int _Material10_Amount;
	public int _NeedGold;
	public int _SuccessRate;
	public int _SpecialSuccessRate;
}
