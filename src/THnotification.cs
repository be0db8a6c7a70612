/*
 * Holds four int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THnotification : ITableHeader {
	public int _Type = 0;
	public int _AndroidTitle = 0;
	public int _Description = 0;
	public int _Alarm = 0;
}
