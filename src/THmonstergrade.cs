/*
 * Holds one record of int fields plus the float _MoveSpeed, all starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THmonstergrade : ITableHeader {
	public int _Group = 0;
	public int _EmissiveColorID = 0;
	public int _Level = 0;
	public int _HP = 0;
	public int _MP = 0;
	public int _Dmg = 0;
	public int _Critical = 0;
	public int _HpRecover = 0;
	public int _MpRecover = 0;
	public int _Defense = 0;
	public float _MoveSpeed = 0;
	public int _SuperArmor = 0;
	public int _SuperArmorRecovery = 0;
	public int _ElementalEffePow = 0;
	public int _ElementalRes = 0;
	public int _BattleEXPRate = 0;
	public int _GoldDropRate = 0;
	public int _GoldRate = 0;
	/// <summary>
	/// _PropertyMin and _PropertyMax are separate ints, as are the three _OrbDrop fields, and
	/// nothing here relates them.
	/// </summary>
	public int _PropertyMin = 0;
	public int _PropertyMax = 0;
	public int _OrbDropRate = 0;
	public int _OrbDropCount = 0;
	public int _OrbDropValue = 0;
}
