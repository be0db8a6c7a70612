/*
 * Holds one record of ints, floats and strings, each starting at zero or empty, with no behavior.
 */
using System;

[Serializable]
public class THoperator : ITableHeader {
	public int _OperType = 0;
	public int _OperID = 0;
	/// <summary>
	/// _NextOperID is a plain int beside _OperID, and nothing in this class follows it.
	/// </summary>
	public int _NextOperID = 0;
	public int _EventTime = 0;
	public int _UIType = 0;
	public int _ActorID = 0;
	public float _ActorScale = 0;
	public float _ActorPos = 0;
	public float _ActorPosX = 0;
	public string _Action = string.Empty;
	public int _NameID = 0;
	public int _SubNameID = 0;
	public int _TextID = 0;
	public int _TextID2 = 0;
	public int _ID = 0;
	/// <summary>
	/// _Parameter1 to _Parameter3 are strings while _Parameter4 and _Parameter5 are ints, so the
	/// numbering does not imply one type.
	/// </summary>
	public string _Parameter1 = string.Empty;
	public string _Parameter2 = string.Empty;
	public string _Parameter3 = string.Empty;
	public int _Parameter4 = 0;
	public int _BtnNameID = 0;
	public int _Parameter5 = 0;
	public string _EffectParameter = string.Empty;
	/// <summary>
	/// Four _AtlasNameN and _ImgNameN string pairs line up by number only.
	/// </summary>
	public string _AtlasName1 = string.Empty;
	public string _ImgName1 = string.Empty;
	public string _AtlasName2 = string.Empty;
	public string _ImgName2 = string.Empty;
	public string _AtlasName3 = string.Empty;
	public string _ImgName3 = string.Empty;
	public string _AtlasName4 = string.Empty;
	public string _ImgName4 = string.Empty;
	public int _ImageType = 0;
	public int _ItemID = 0;
	public int _ImageIcon = 0;
	public int _ResultAmount = 0;
}
