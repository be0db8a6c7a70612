/// <summary>
/// Serializable ITableHeader row: name and description ids, icon atlas and name, four object names,
/// grade, and three material id and amount pairs. It also holds item ids and amounts needed for
/// levels 2 to 5 and state result ids for levels 1 to 5; unset numbers stay zero and unset strings
/// stay empty.
/// </summary>
[System.Serializable]
public class THavatar : ITableHeader
{
	public int _Name;
	public string _IconAtlas = string.Empty;
	public string _IconName = string.Empty;
	public string _ObjectName1 = string.Empty;
	public string _ObjectName2 = string.Empty;
	public string _ObjectName3 = string.Empty;
	public string _ObjectName4 = string.Empty;
	public int _Description;
	public int _Grade;
	public int _Material1ID;
	public int _Material1Amount;
	public int _Material2ID;
	public int _Material2Amount;
	public int _Material3ID;
	public int _Material3Amount;
	public int _Lv2NeedItemID;
	public int _Lv3NeedItemID;
	public int _Lv4NeedItemID;
	public int _Lv5NeedItemID;
	public int _Lv2NeedItemAmount;
	public int _Lv3NeedItemAmount;
	public int _Lv4NeedItemAmount;
	public int _Lv5NeedItemAmount;
	public int _Lv1StateResultIID;
	public int _Lv2StateResultIID;
	public int _Lv3StateResultIID;
	public int _Lv4StateResultIID;
	public int _Lv5StateResultIID;
}
