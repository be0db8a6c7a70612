/*
 * Holds two int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THresultbuffgroup : ITableHeader {
	public int _ResultBuffGroup = 0;
	public int _StateResultID = 0;
}
