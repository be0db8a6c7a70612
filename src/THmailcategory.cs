/*
 * Holds a _MailType string that starts empty and an int that starts at 0.
 */
using System;

[Serializable]
public class THmailcategory : ITableHeader {
	public string _MailType = string.Empty;
	public int _CategoryNameID = 0;
}
