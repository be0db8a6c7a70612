/*
 * Settings for a "DamageAlarm" signal; Width and Height default to 4 and 10, and both flags start
 * false.
 */
using UnityEngine;

public class DamageAlarmSignal : ISignalStructure
{
	public GameObject DecalObject;
    public Vector3 Offset;
    public float Direction;
    public float Width = 4.0f;
    public float Height = 10.0f;
    public string ParentBone;
    public bool CenterPivot = false;
	public bool DestroyByChangeAction = false;
}
