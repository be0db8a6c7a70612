using UnityEngine;

/// <summary>
/// ScriptName is typed object so it can hold either a GameObject or a string.
/// </summary>
public class ProjectileSignal : ISignalStructure
{
	public int WeaponID; // Weapon Datatable에 정의된 ID를 사용하여 정보를 가져온다. 필수 요소
	public object ScriptName; // GameObject일 경우 GameObject, String일 경우 String으로 받는다.
	public Vector3 Offset;
	public Vector3 Direction;
	public Vector3 Scale;
	/// <summary>
	/// ScriptParamCount sits beside the ParamInteger and ParamFloat arrays.
	/// </summary>
	public int ScriptParamCount;
	public int[] ParamInteger;
	public float[] ParamFloat;
	public string MaintenanceAction;
    public string MaintenanceMixedAction;
	public bool CheckProp = true;
	public string ChangeAction;
	/// <summary>
	/// Percent defaults to 100; CheckProp defaults to true.
	/// </summary>
	public int Percent = 100;
	public GameObject LoadedObjectName;
}
