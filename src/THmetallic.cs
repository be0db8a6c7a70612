/*
 * Holds four int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THmetallic : ITableHeader {
	public int _VillageMinLV = 0;
	public int _VillageMaxLV = 0;
	public int _EncantStone = 0;
	public int _MaxCount = 0;
}
