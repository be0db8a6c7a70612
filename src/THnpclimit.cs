/*
 * Holds two int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THnpclimit : ITableHeader {
	public int _UpgradeCostGold = 0;
	public int _UpgradeCostCash = 0;
}
