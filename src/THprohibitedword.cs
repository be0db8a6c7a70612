/*
 * Holds an int ID and three strings that start empty, one per named language.
 */
using System;

[Serializable]
public class THprohibitedword : ITableHeader {
	public int _ProhibitedID = 0;
	public string _ProhibitedChinese = string.Empty;
	public string _ProhibitedKorean = string.Empty;
	public string _ProhibitedEnglish = string.Empty;
}
