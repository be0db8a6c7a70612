/*
 * Holds per-record combat numbers as ints, with _AtkSpdRate and _MoveSpeed as floats, all starting
 * at 0; there are no methods.
 */
using System;

[Serializable]
public class THmonsterlevel : ITableHeader {
	public int _HP = 0;
	public int _MP = 0;
	public int _DmgMin = 0;
	public int _DmgMax = 0;
	public int _DamgDRValue = 0;
	/// <summary>
	/// Fire, Ice, Light and Poison each appear in four parallel groups: EffePow, EffePowValue, Res
	/// and EffectDRValue. Adding an element therefore means adding a field to every group.
	/// </summary>
	public int _FireEffePow = 0;
	public int _IceEffePow = 0;
	public int _LightEffePow = 0;
	public int _PoisonEffePow = 0;
	public int _FireEffePowValue = 0;
	public int _IceEffePowValue = 0;
	public int _LightEffePowValue = 0;
	public int _PoisonEffePowValue = 0;
	public float _AtkSpdRate = 0;
	public int _Critical = 0;
	public int _HpRecover = 0;
	public int _MpRecover = 0;
	public int _Defense = 0;
	public int _FireRes = 0;
	public int _IceRes = 0;
	public int _LightRes = 0;
	public int _PoisonRes = 0;
	public int _FireEffectDRValue = 0;
	public int _IceEffectDRValue = 0;
	public int _LightEffectDRValue = 0;
	public int _PoisonEffectDRValue = 0;
	public float _MoveSpeed = 0;
	public int _SuperArmor = 0;
	public int _SuperArmorRecovery = 0;
	public int _Experience = 0;
	public int _GoldDrop = 0;
}
