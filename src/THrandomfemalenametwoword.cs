/*
 * Holds an int ID and one string that starts empty, with no methods.
 */
using System;

[Serializable]
public class THrandomfemalenametwoword : ITableHeader {
	public int _RandomFemaleNameTwoWordID = 0;
	public string _RandomFemaleNameTwoWordChinese = string.Empty;
}
