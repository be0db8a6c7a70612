/*
 * Holds an int ID and one string that starts empty, with no behavior.
 */
using System;

[Serializable]
public class THrandommalenametwoword : ITableHeader {
	public int _RandomMaleNameTwoWordID = 0;
	public string _RandomMaleNameTwoWordChinese = string.Empty;
}
