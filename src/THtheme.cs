/*
 * Serializable table row with a few int header fields followed by three parallel item slots.
 */
using System;

[Serializable]
public class THtheme : ITableHeader
{
    public int _Name;
    public int _ThemeGroupID;
    public int _ThemeOpenClearID;
    public int _GroupName;
    /// <summary>
    /// Each slot repeats type, fixed item ID, amount and star limit; slots 2 and 3 mirror this
    /// layout.
    /// </summary>
    public int _Item1Type;
    public int _ThemeFixedItem1ID;
    public int _AmountItem1;
    public int _LimitedStarItem1;
    public int _Item2Type;
    public int _ThemeFixedItem2ID;
    public int _AmountItem2;
    public int _LimitedStarItem2;
    public int _Item3Type;
    public int _ThemeFixedItem3ID;
    public int _AmountItem3;
    public int _LimitedStarItem3;
}
