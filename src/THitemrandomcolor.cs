/*
 * Holds three int fields, each starting at 0, and no behavior.
 */
using System;

[Serializable]
public class THitemrandomcolor : ITableHeader {
	public int _ColorID = 0;
	public int _Group = 0;
	public int _Rate = 0;
}
