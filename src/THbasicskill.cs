/// <summary>
/// Serializable ITableHeader row: class id, slot index, skill id and skill level.
/// </summary>
[System.Serializable]
public class THbasicskill : ITableHeader
{
	public int _ClassID;
	public int _SlotIndex;
	public int _SkillID;
	public int _SkillLevel;
}
