/// <summary>
/// Serializable ITableHeader row: house type, experience id, a default custom color, a parts count,
/// and nine object names plus nine custom color names, both numbered 0 to 8. It also has five parts
/// slots, each holding a group id, a dummy name and a touch-animate flag, followed by three farm
/// tab strings.
/// </summary>
[System.Serializable]
public class THhouse : ITableHeader
{
	public int _HouseType;
	public int _ExperienceID;
	public string _DefaultCustomColor = string.Empty;
	public int _PartsCount;
	public string _ObjectName0 = string.Empty;
	public string _ObjectName1 = string.Empty;
	public string _ObjectName2 = string.Empty;
	public string _ObjectName3 = string.Empty;
	public string _ObjectName4 = string.Empty;
	public string _ObjectName5 = string.Empty;
	public string _ObjectName6 = string.Empty;
	public string _ObjectName7 = string.Empty;
	public string _ObjectName8 = string.Empty;
	/// <summary>
	/// Parts slots are numbered from 1, while the object and custom color names start at 0.
	/// </summary>
	public int _Parts1GroupID;
	public string _Parts1DummyName = string.Empty;
	public bool _Parts1TouchAnimate;
	public int _Parts2GroupID;
	public string _Parts2DummyName = string.Empty;
	public bool _Parts2TouchAnimate;
	public int _Parts3GroupID;
	public string _Parts3DummyName = string.Empty;
	public bool _Parts3TouchAnimate;
	public int _Parts4GroupID;
	public string _Parts4DummyName = string.Empty;
	public bool _Parts4TouchAnimate;
	public int _Parts5GroupID;
	public string _Parts5DummyName = string.Empty;
	public bool _Parts5TouchAnimate;
	public string _CustomColorName0 = string.Empty;
	public string _CustomColorName1 = string.Empty;
	public string _CustomColorName2 = string.Empty;
	public string _CustomColorName3 = string.Empty;
	public string _CustomColorName4 = string.Empty;
	public string _CustomColorName5 = string.Empty;
	public string _CustomColorName6 = string.Empty;
	public string _CustomColorName7 = string.Empty;
	public string _CustomColorName8 = string.Empty;
	/// <summary>
	/// The farm tab types here are strings, whereas THfarmtabtype keeps _TabType as an int.
	/// </summary>
	public string _FarmDecoTabType = string.Empty;
	public string _FarmFunctionTabType = string.Empty;
	public string _FarmFunctionTabIconName = string.Empty;
}
