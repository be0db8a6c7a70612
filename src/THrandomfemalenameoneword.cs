/*
 * Holds an int ID and one string that starts empty, with no behavior.
 */
using System;

[Serializable]
public class THrandomfemalenameoneword : ITableHeader {
	public int _RandomFemaleNameOneWordID = 0;
	public string _RandomFemaleNameOneWordChinese = string.Empty;
}
