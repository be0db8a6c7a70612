/// <summary>
/// Serializable ITableHeader row: actor id, name and description ids, three skill name ids, an int
/// equipment color, and eye, hair and body color and hair type strings.
/// </summary>
[System.Serializable]
public class THcharcreate : ITableHeader
{
	public int _ActorID;
	public int _ActorName;
	public int _ActorDescription;
	public int _SkillName1;
	public int _SkillName2;
	public int _SkillName3;
	public int _EquipmentColor;
	public string _EyeColor = string.Empty;
	public string _HairColor = string.Empty;
	public string _BodyColor = string.Empty;
	public string _HairType = string.Empty;
}
