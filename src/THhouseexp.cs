/// <summary>
/// Serializable ITableHeader row: village level, level limit, house type and level, an NPC int, a
/// farm string, a maximum item exchange count, and a name, icon and description.
/// </summary>
[System.Serializable]
public class THhouseexp : ITableHeader
{
	public int _VillageLevel;
	public int _LevelLimit;
	public int _HouseType;
	public int _HouseLevel;
	public int _UseNPC;
	public string _UseFarm = string.Empty;
	public int _ItemExChangeMaxCount;
	public int _Name;
	public string _Icon = string.Empty;
	public int _Description;
}
