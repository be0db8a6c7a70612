/*
 * Holds nine int fields, each starting at 0, as a plain data record without methods.
 */
using System;

[Serializable]
public class THmissionresultbase : ITableHeader {
	public int _BattelEXP = 0;
	public int _FarmEXP = 0;
	public int _MineEXP = 0;
	public int _FishEXP = 0;
	public int _Gold = 0;
	public int _Cash = 0;
	public int _Key = 0;
	public int _PvPBaseExPResult = 0;
	public int _Star = 0;
}
