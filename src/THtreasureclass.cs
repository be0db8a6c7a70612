/*
 * Serializable table row of fourteen int fields, all zero by default.
 */
using System;

[Serializable]
public class THtreasureclass : ITableHeader
{
    public int _TreasureClassID;
    public int _ItemBalanceGrade;
    public int _DropRateValueID;
    public int _NoDrop;
    public int _LuckyRate;
    public int _DropLoopCount;
    public int _ItemType;
    public int _ItemType2;
    /// <summary>
    /// Level and stack bounds are stored as separate min and max fields, with no check between them
    /// here.
    /// </summary>
    public int _MinDropLV;
    public int _MaxDropLV;
    public int _MinStack;
    public int _MaxStack;
    public int _RateReckoning;
    public int _BaseDropRate;
}
