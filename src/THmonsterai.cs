/*
 * Holds one record of float, int and string fields, each starting at zero or empty, with no
 * methods.
 */
using System;

[Serializable]
public class THmonsterai : ITableHeader {
	public float _BlendFrame = 0;
	public string _Idle_ActionName = string.Empty;
	public int _IgnoreHit = 0;
	public int _Idle_ActionCount = 0;
	public float _Idle_DurationTime = 0;
	public string _Stand_ActionName = string.Empty;
	/// <summary>
	/// _Stand_DurationTimeMin/Max and _Walk_DistanceMin/Max are independent floats, and the class
	/// never checks their order.
	/// </summary>
	public float _Stand_DurationTimeMin = 0;
	public float _Stand_DurationTimeMax = 0;
	public string _Walk_ActionName = string.Empty;
	public float _Walk_DistanceMin = 0;
	public float _Walk_DistanceMax = 0;
	public float _Search_CycleTime = 0;
	public float _Search_Distance = 0;
	public float _Trace_CheckDistance = 0;
	public float _Trace_AngleDir = 0;
	public float _Trace_TargetPosDistance = 0;
	public float _Flee_StartDistance = 0;
	public float _Flee_SafeDistance = 0;
	public float _Flee_Distance = 0;
	public float _FleeMoveDistance = 0;
	public float _FleeDurationTime = 0;
	public int _FleeContinueProb = 0;
	/// <summary>
	/// _FleeContinueProb and the six fields from _IdleProb through _FleeProb are plain ints. The
	/// class neither sums nor bounds them, so any total they must reach depends on whoever fills
	/// them.
	/// </summary>
	public int _IdleProb = 0;
	public int _StandProb = 0;
	public int _WalkProb = 0;
	public int _TraceProb = 0;
	public int _SkillProb = 0;
	public int _FleeProb = 0;
}
