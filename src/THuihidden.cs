/// <summary>
/// One button of the village menu (HUD_VillageMenuUI): its type (HUD_VillageMenuUI.VILLAGEBUTTON_TYPE),
/// the village level from which it shows, its icon and its name (a string ID).
/// </summary>
[System.Serializable]
public class THuihidden : ITableHeader
{
	public int _Type;
	public int _VillageLevel;
	public string _IconName = string.Empty;
	public int _Name;
}
