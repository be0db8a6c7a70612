/*
 * Serializable table row holding a house type and two parallel sets of six strings, all starting
 * empty.
 */
using System;

[Serializable]
public class THtree : ITableHeader
{
    public int _HouseType;
    /// <summary>
    /// Object names use suffixes 0 to 5, mirrored by six texture names with the same suffixes; an
    /// unused slot stays an empty string.
    /// </summary>
    public string _ObjectName0 = string.Empty;
    public string _ObjectName1 = string.Empty;
    public string _ObjectName2 = string.Empty;
    public string _ObjectName3 = string.Empty;
    public string _ObjectName4 = string.Empty;
    public string _ObjectName5 = string.Empty;
    public string _TextureName0 = string.Empty;
    public string _TextureName1 = string.Empty;
    public string _TextureName2 = string.Empty;
    public string _TextureName3 = string.Empty;
    public string _TextureName4 = string.Empty;
    public string _TextureName5 = string.Empty;
}
