/// <summary>
/// Serializable ITableHeader row: preset, stage and key, map and dungeon monster ids, a monster
/// grade group, three picking-reward box ids with rates, and a stage reward id, image and
/// description.
/// </summary>
[System.Serializable]
public class THdragonroadstage : ITableHeader
{
	public int _PresetID;
	public int _Stage;
	public int _Key;
	public int _MapID;
	public int _DungeonMonsterID;
	public int _MonsterGradeGroup;
	public int _PickingReward1_RandomBoxID;
	public int _PickingReward2_RandomBoxID;
	public int _PickingReward3_RandomBoxID;
	public int _PickingReward1_Rate;
	public int _PickingReward2_Rate;
	public int _PickingReward3_Rate;
	public int _StageRewardID;
	public string _StageRewardImg = string.Empty;
	public int _StageRewardDesc;
}
