/*
 * Holds int fields that start at 0; _LVMinDiff and _LVMaxDiff are plain ints that the class never
 * compares.
 */
using System;

[Serializable]
public class THleveldiff : ITableHeader {
	public int _LVMinDiff = 0;
	public int _LVMaxDiff = 0;
	public int _PvEDamageValue = 0;
	public int _PvEBattleEXPValue = 0;
	public int _PvPDamageValue = 0;
	public int _PvEDamageDRValue = 0;
	public int _PvPDamageDRValue = 0;
	public int _PvEElementalDRValue = 0;
	public int _ItemDropRate = 0;
}
