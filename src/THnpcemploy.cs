/*
 * Holds six int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THnpcemploy : ITableHeader {
	public int _Name = 0;
	public int _NpcTableID = 0;
	public int _Description = 0;
	public int _CostGold = 0;
	public int _CostCash = 0;
	public int _UnlockCash = 0;
}
