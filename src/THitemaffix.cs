/*
 * Holds three int fields, each starting at 0, with no behavior of its own.
 */
using System;

[Serializable]
public class THitemaffix : ITableHeader {
	public int _FixedAffix1 = 0;
	public int _RandomAffix = 0;
	public int _RandomAffixCount = 0;
}
