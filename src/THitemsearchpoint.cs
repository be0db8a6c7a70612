/*
 * Holds a string that starts empty, an int, and a float that takes the int literal 0 by implicit
 * conversion.
 */
using System;

[Serializable]
public class THitemsearchpoint : ITableHeader {
	public string _OptionType = string.Empty;
	public int _EffectValueType = 0;
	public float _Value = 0;
}
