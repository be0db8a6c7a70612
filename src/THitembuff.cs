/*
 * Holds a single int field, _StateResultID, which starts at 0, and no behavior.
 */
using System;

[Serializable]
public class THitembuff : ITableHeader {
	public int _StateResultID = 0;
}
