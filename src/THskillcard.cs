/*
 * Holds four ints that start at 0 and four image strings that start empty, with no methods.
 */
using System;

[Serializable]
public class THskillcard : ITableHeader {
	public int _Name = 0;
	public int _Type = 0;
	public int _SkillID = 0;
	public int _Grade = 0;
	public string _Image1 = string.Empty;
	public string _Image2 = string.Empty;
	public string _Image3 = string.Empty;
	public string _Image4 = string.Empty;
}
