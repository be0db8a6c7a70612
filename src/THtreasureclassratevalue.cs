/*
 * Serializable table row of eleven int fields.
 */
using System;

[Serializable]
public class THtreasureclassratevalue : ITableHeader
{
    public int _DropRateValue;
    public int _Type;
    public int _TypeValue;
    public int _NoDropRateValue;
    public int _DropLoopCountValue;
    /// <summary>
    /// The six per-grade rate fields, Normal through Legend, are plain ints with no shared total
    /// enforced here.
    /// </summary>
    public int _NormalDropRateValue;
    public int _MagicDropRateValue;
    public int _RareDropRateValue;
    public int _UniqueDropRateValue;
    public int _EpicDropRateValue;
    public int _LegendDropRateValue;
}
