/*
 * Serializable table row of int, bool and string settings; the string starts empty.
 */
using System;

[Serializable]
public class THtimecount : ITableHeader
{
    public int _BeginCount;
    public int _TimeCountType;
    public int _UpdateIntervalMinutes;
    public bool _FullchargeYN;
    public string _UpdateTime = string.Empty;
}
