/*
 * Holds three int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THnpcuse : ITableHeader {
	public int _ItemID = 0;
	public int _Rate = 0;
	public int _NPCID = 0;
}
