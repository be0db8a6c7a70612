/*
 * Holds four int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THspecialgem : ITableHeader {
	public int _Type = 0;
	public int _ItemGrade = 0;
	public int _SpecialGemID = 0;
	public int _SpecialGemAmount = 0;
}
