/*
 * Holds one record of int fields, every one starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THplayerlevel : ITableHeader {
	public int _Level = 0;
	/// <summary>
	/// _MaxHP and _MaxMP sit beside _HP and _MP as separate ints, and the class never caps one by
	/// the other.
	/// </summary>
	public int _MaxHP = 0;
	public int _MaxMP = 0;
	public int _HP = 0;
	public int _MP = 0;
	public int _CriStkRValue = 0;
	public int _DamgDRValue = 0;
	public int _Critical = 0;
	public int _AttackPower = 0;
	public int _DefencePower = 0;
	/// <summary>
	/// Fire, Ice, Light and Poison repeat across four field groups, so a new element needs a field
	/// in each group.
	/// </summary>
	public int _FireEffePow = 0;
	public int _IceEffePow = 0;
	public int _LightEffePow = 0;
	public int _PoisonEffePow = 0;
	public int _FireRes = 0;
	public int _IceRes = 0;
	public int _LightRes = 0;
	public int _PoisonRes = 0;
	public int _FireEffePowValue = 0;
	public int _IceEffePowValue = 0;
	public int _LightEffePowValue = 0;
	public int _PoisonEffePowValue = 0;
	public int _FireEffectDRValue = 0;
	public int _IceEffectDRValue = 0;
	public int _LightEffectDRValue = 0;
	public int _PoisonEffectDRValue = 0;
	public int _Experience = 0;
	public int _SuperArmor = 0;
	public int _SuperArmorRecovery = 0;
}
