/*
 * Holds five int fields and two string fields, starting at 0 and empty, with no methods.
 */
using System;

[Serializable]
public class THnpc : ITableHeader {
	public int _Name = 0;
	public int _ActorTableID = 0;
	public int _AI_Table_ID = 0;
	public string _AI_FSM_Name = string.Empty;
	public int _FunctionRange = 0;
	public int _FunctionType = 0;
	public string _FunctionValue = string.Empty;
}
