/*
 * Holds a _Difficulty int and eight _...Rate ints, all starting at 0. By name they match every
 * THmissionresultbase field except _PvPBaseExPResult.
 */
using System;

[Serializable]
public class THmissionresultdifficulty : ITableHeader {
	public int _Difficulty = 0;
	public int _BattelEXPRate = 0;
	public int _FarmEXPRate = 0;
	public int _MineEXPRate = 0;
	public int _FishEXPRate = 0;
	public int _GoldRate = 0;
	public int _CashRate = 0;
	public int _KeyRate = 0;
	public int _StarRate = 0;
}
