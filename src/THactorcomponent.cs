/// <summary>
/// Serializable ITableHeader row: int Default and AllocOnly, a Component string, and one string
/// each for Warrior, Archer, Cleric, Sorceress, Normal, Range and Npc.
/// </summary>
[System.Serializable]
public class THactorcomponent : ITableHeader
{
	public int Default;
	public int AllocOnly;
	public string Component = string.Empty;
	public string Warrior = string.Empty;
	public string Archer = string.Empty;
	public string Cleric = string.Empty;
	public string Sorceress = string.Empty;
	public string Normal = string.Empty;
	public string Range = string.Empty;
	public string Npc = string.Empty;
}
