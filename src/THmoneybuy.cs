/*
 * Holds six int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THmoneybuy : ITableHeader {
	public int _BuyType = 0;
	public int _RepeatCount = 0;
	public int _PriceStone = 0;
	public int _BuyAmount = 0;
	public int _Magnifications = 0;
	public int _LuckyRate = 0;
}
