/*
 * Holds an int ID and one string that starts empty, with no behavior.
 */
using System;

[Serializable]
public class THrandomfirstname : ITableHeader {
	public int _RandomFirstNameID = 0;
	public string _RandomFirstNameChinese = string.Empty;
}
