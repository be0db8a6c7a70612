/*
 * Holds six int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THrune : ITableHeader {
	public int _Condition_SkillID = 0;
	public int _Condition_SkillLevel = 0;
	public int _SkillID = 0;
	public int _RuneType = 0;
	public int _Group = 0;
	public int _StateResultID = 0;
}
