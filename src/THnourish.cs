/*
 * Holds int fields that start at 0 and string fields that start empty, without behavior.
 */
using System;

[Serializable]
public class THnourish : ITableHeader {
	public int _HouseType = 0;
	public int _PossibleGrowType = 0;
	public int _ParentStructureID = 0;
	/// <summary>
	/// _Delimiter is a separate string beside the numbered _ObjectName0 to _ObjectName8 fields, and
	/// the class itself splits nothing.
	/// </summary>
	public string _Delimiter = string.Empty;
	public string _ObjectName0 = string.Empty;
	public string _ObjectName1 = string.Empty;
	public string _ObjectName2 = string.Empty;
	public string _ObjectName3 = string.Empty;
	public string _ObjectName4 = string.Empty;
	public string _ObjectName5 = string.Empty;
	public string _ObjectName6 = string.Empty;
	public string _ObjectName7 = string.Empty;
	public string _ObjectName8 = string.Empty;
	public string _FarmTabType = string.Empty;
	public string _SelectEffect = string.Empty;
}
