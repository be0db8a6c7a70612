/*
 * Holds seven int fields that start at 0 and no behavior; _ResultTypeString is an int, not text.
 */
using System;

[Serializable]
public class THmissionresult : ITableHeader {
	public int _Group = 0;
	public int _LimitResult = 0;
	public int _LimitResultReset = 0;
	public int _ResultTypeRate = 0;
	public int _ResultTypeString = 0;
	public int _ResultType = 0;
	public int _ResultTypeValue = 0;
}
