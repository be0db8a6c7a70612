/*
 * Serializable table row pairing two int fields with two string fields.
 */
using System;

[Serializable]
public class THsysprofile : ITableHeader
{
    public int _AccountID;
    public int _Name;
    public string _SenderName = string.Empty;
    public string _ProfileName = string.Empty;
}
