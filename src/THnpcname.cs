/*
 * Holds two int fields, _Gender and _Name, each starting at 0.
 */
using System;

[Serializable]
public class THnpcname : ITableHeader {
	public int _Gender = 0;
	public int _Name = 0;
}
