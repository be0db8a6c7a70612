/*
 * Holds one record of ints, one float and one string, each starting at zero or empty, with no
 * behavior.
 */
using System;

[Serializable]
public class THskilllevel : ITableHeader {
	public int _SkillID = 0;
	public int _SkillLevel = 0;
	public int _LevelLimit = 0;
	public int _NeedSkillID = 0;
	public int _NeedSkillLevel = 0;
	public int _NeedGold = 0;
	public int _NeedItemID = 0;
	public int _NeedItemAmount = 0;
	public int _SkillGroup = 0;
	public int _SkillGroupName = 0;
	public int _MP = 0;
	public int _CoolTime = 0;
	public int _GlobalCoolTime = 0;
	public string _Action = string.Empty;
	public float _AIUseDistance = 0;
	public int _AIExtraCoolTime = 0;
	public int _SkillFrame = 0;
	public int _PvPDamageRate = 0;
	public int _ElementalType = 0;
	/// <summary>
	/// _StateResultID1 to _StateResultID3 are three fixed slots, so a fourth would need a new field
	/// here.
	/// </summary>
	public int _StateResultID1 = 0;
	public int _StateResultID2 = 0;
	public int _StateResultID3 = 0;
}
