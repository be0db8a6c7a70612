/*
 * Holds two ints and two floats, all starting at 0, with no methods.
 */
using System;

[Serializable]
public class THnpcstatus : ITableHeader {
	public int _NpcStatus = 0;
	public int _Value = 0;
	public float _Ratio = 0;
	public float _Reference = 0;
}
