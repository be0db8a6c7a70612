/*
 * Holds three int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THmetallicvalue : ITableHeader {
	public int _BalsnceGrade = 0;
	public int _EnchantCount = 0;
	public int _Value = 0;
}
