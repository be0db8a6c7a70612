/// <summary>
/// Serializable ITableHeader row of dungeon settings: an _Active flag, type, team level, theme,
/// name, zone and power, plus key count, monster, boss and mission ids. It also holds per-column
/// recommendation and magic chance values, three picking-reward box ids with rates and a cash cost
/// to pick again, fixed and sweep drop ids, image, description and party pay. _MonsterID is a
/// string, not an int.
/// </summary>
[System.Serializable]
public class THdungeonset : ITableHeader
{
	// The values of _DungeonType (eDUNGEON_TYPE's numbers, COMMUNITY for the raids); TITLE marks a
	// theme's title stage.
	public enum DUNGEON_TYPE { NONE, NORMAL, COMMUNITY, TUTORIAL, NEST, ELITE, TITLE }

	public bool _Active;
	/// <summary>
	/// This is an int rather than the nested DUNGEON_TYPE, so comparisons need a cast; the enum's
	/// implicit values run from NONE = 0 to TITLE = 6.
	/// </summary>
	public int _DungeonType;
	public int _TeamLevel;
	public int _Theme;
	public int _Name;
	public int _Zone;
	public int _Power;
	public int _BalanceLV;
	public int _KeyCount;
	public int _MonsterGradeGroup;
	public int _RandomDungeonTableID;
	public int _Boss;
	public int _MonsterBookID;
	public int _EnterClearID;
	public int _MakeMission;
	public int _MissionSetID;
	public int _SpecialReward;
	public int _Element;
	public int _TreasureClassID;
	public int _Wrecommend;
	public int _Arecommend;
	public int _Srecommend;
	public int _Crecommend;
	public int _MagicChanceValueNoDrop;
	public int _MagicChanceValueNormal;
	public int _MagicChanceValueMagic;
	public int _MagicChanceValueRare;
	public int _MagicChanceValueUnique;
	public int _MagicChanceValueEpic;
	public int _MagicChanceValueLegend;
	public int _PickingReward1_RandomBoxID;
	public int _PickingReward2_RandomBoxID;
	public int _PickingReward3_RandomBoxID;
	public int _PickingReward1_Rate;
	public int _PickingReward2_Rate;
	public int _PickingReward3_Rate;
	public int _PickingAgain_Cash;
	public int _FixedDropID;
	public int _SweepFixedDropID;
	public string _Image = string.Empty;
	public int _Description;
	public int _PartyPay;
	public string _MonsterID = string.Empty;
}
