/*
 * Holds int fields that start at 0 and one _Background string that starts empty, with no behavior.
 */
using System;

[Serializable]
public class THloadingtip : ITableHeader {
	public int _PreScene = 0;
	public int _CurScene = 0;
	public int _DungeonResult = 0;
	public string _Background = string.Empty;
	public int _UIHidden = 0;
	public int _GuageText = 0;
	public int _TipSubject = 0;
	public int _TipText = 0;
}
