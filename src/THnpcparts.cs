/*
 * Holds one int and three strings that start empty; _ColorRatio is text.
 */
using System;

[Serializable]
public class THnpcparts : ITableHeader {
	public int _PartsType = 0;
	public string _ObjectName = string.Empty;
	public string _Color = string.Empty;
	public string _ColorRatio = string.Empty;
}
