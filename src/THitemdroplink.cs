/*
 * Holds two int fields that start at 0 and carries no behavior.
 */
using System;

[Serializable]
public class THitemdroplink : ITableHeader {
	public int _TreasureClassID = 0;
	public int _FixedDropID = 0;
}
