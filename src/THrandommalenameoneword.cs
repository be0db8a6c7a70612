/*
 * Holds an int ID and one string that starts empty, with no methods.
 */
using System;

[Serializable]
public class THrandommalenameoneword : ITableHeader {
	public int _RandomMaleNameOneWordID = 0;
	public string _RandomMaleNameOneWordChinese = string.Empty;
}
