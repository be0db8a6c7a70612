using UnityEngine;

/// <summary>
/// Maintenance fields match those on GameObjectSignal and ProjectileSignal.
/// </summary>
public class StateEffectSignal : ISignalStructure
{
	public int PropertyID;	//Skill ID가 아님 StateProperty의 ID임 !!
	public int EndType;
	public string MaintenanceAction;
    public string MaintenanceMixedAction;
}
