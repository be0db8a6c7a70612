using System;

/// <summary>
/// One VIP grade (TableID is the grade): the VIP points it needs, its icon, and the bonuses it
/// grants: extra dungeon auto-clears and altar tickets, gold and experience bonus rates in
/// ten-thousandths, and party cost exemptions.
/// </summary>
[Serializable]
public class THvip : ITableHeader
{
	public int _VipPoint = 0;
	public string _IconName = string.Empty;
	public int _AutoClear = 0;
	public int _AltarTicket = 0;
	public int _BonusGoldRate = 0;
	public int _BonusExpRate = 0;
	public int _PartyCostExemptionCnt = 0;
}
