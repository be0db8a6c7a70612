/*
 * Holds one monster record as public fields with no behavior. Ints start at 0, the bool starts at
 * false and the strings start empty, while the two floats take the int literal 0 by implicit
 * conversion. The three flags ending in YN are ints and _IsUnique is a bool, so the two kinds hold
 * different ranges of values.
 */
using System;

[Serializable]
public class THmonster : ITableHeader {
	public int _Name = 0;
	public int _MonsterType = 0;
	public int _ActorTableID = 0;
	public int _DefaultColorID = 0;
	public int _WeaponTableID = 0;
	public int _BattleEXPYN = 0;
	public int _GoldYN = 0;
	public int _SummonYN = 0;
	public int _AI_Table_ID = 0;
	public string _AI_FSM_Name = string.Empty;
	public string _AI_Script_Name = string.Empty;
	/// <summary>
	/// _Skill1_ID through _Skill10_ID pair by number with _Skill1_Level through _Skill10_Level
	/// below. The class keeps no link between the two runs, so slot n of one matches slot n of the
	/// other only by its name.
	/// </summary>
	public int _Skill1_ID = 0;
	public int _Skill2_ID = 0;
	public int _Skill3_ID = 0;
	public int _Skill4_ID = 0;
	public int _Skill5_ID = 0;
	public int _Skill6_ID = 0;
	public int _Skill7_ID = 0;
	public int _Skill8_ID = 0;
	public int _Skill9_ID = 0;
	public int _Skill10_ID = 0;
	public int _Skill1_Level = 0;
	public int _Skill2_Level = 0;
	public int _Skill3_Level = 0;
	public int _Skill4_Level = 0;
	public int _Skill5_Level = 0;
	public int _Skill6_Level = 0;
	public int _Skill7_Level = 0;
	public int _Skill8_Level = 0;
	public int _Skill9_Level = 0;
	public int _Skill10_Level = 0;
	public bool _IsUnique = false;
	public string _BossIcon = string.Empty;
	public int _HP = 0;
	public int _MP = 0;
	public int _DmgMin = 0;
	public int _DmgMax = 0;
	public int _WgiveDmgRate = 0;
	public int _WgetDmgRate = 0;
	public int _AgiveDmgRate = 0;
	public int _AgetDmgRate = 0;
	public int _SgiveDmgRate = 0;
	public int _SgetDmgRate = 0;
	public int _CgiveDmgRate = 0;
	public int _CgetDmgRate = 0;
	public int _FireEffePow = 0;
	public int _IceEffePow = 0;
	public int _LightEffePow = 0;
	public int _PoisonEffePow = 0;
	public int _FireRes = 0;
	public int _IceRes = 0;
	public int _LightRes = 0;
	public int _PoisonRes = 0;
	public float _AtkSpdRate = 0;
	public int _Critical = 0;
	public int _HpRecover = 0;
	public int _MpRecover = 0;
	public int _Defense = 0;
	public float _MoveSpeed = 0;
	public int _SuperArmor = 0;
	public int _SuperArmorRecovery = 0;
	public int _GoldDrop = 0;
	public int _HPOrbDropCount = 0;
	public int _MPOrbDropCount = 0;
	public int _TreasureClassID = 0;
	public int _FixedDropID = 0;
}
