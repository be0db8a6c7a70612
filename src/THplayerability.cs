/*
 * Holds three _AITableID ints, three _AI_FSM_Name strings, _LevelUpEffect and _CharacterDesc, each
 * starting at 0 or empty.
 */
using System;

[Serializable]
public class THplayerability : ITableHeader {
	public int _AITableID = 0;
	public int _AITableID2 = 0;
	public int _AITableID3 = 0;
	public string _LevelUpEffect = string.Empty;
	public string _AI_FSM_Name = string.Empty;
	public string _AI_FSM_Name2 = string.Empty;
	public string _AI_FSM_Name3 = string.Empty;
	public int _CharacterDesc = 0;
}
