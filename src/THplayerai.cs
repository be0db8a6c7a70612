/*
 * Holds one record of floats, ints and strings, each starting at zero or empty, with no methods.
 */
using System;

[Serializable]
public class THplayerai : ITableHeader {
	public float _BlendFrame = 0;
	public string _AppliedBoneName = string.Empty;
	public float _UpdateTime = 0;
	/// <summary>
	/// The five _...Prob ints are stored as given, and nothing here sums them or checks their
	/// range.
	/// </summary>
	public int _IdleProb = 0;
	public int _StandProb = 0;
	public int _WalkProb = 0;
	public int _TraceProb = 0;
	public int _SkillProb = 0;
	public int _UsingLayer = 0;
	public string _Idle_ActionName = string.Empty;
	public int _Idle_ActionCount = 0;
	public float _Idle_DurationTime = 0;
	public string _Stand_ActionName = string.Empty;
	public float _Stand_DurationTime = 0;
	public string _Walk_ActionName = string.Empty;
	public float _Walk_DurationTime = 0;
	public float _Search_CycleTime = 0;
	public float _Search_Distance = 0;
	public float _Trace_DurationTime = 0;
	public float _Trace_StopDistance = 0;
	public float _Trace_CheckDistance = 0;
	public float _Trace_AngleDir = 0;
	public float _Trace_TargetPosDistance = 0;
	/// <summary>
	/// The _Party_ fields repeat the search and trace timings as a second, separate set.
	/// _Trace_Party_StartDistance has no counterpart in the first set.
	/// </summary>
	public float _Search_Party_CycleTime = 0;
	public float _Search_Party_Distance = 0;
	public float _Trace_Party_DurationTime = 0;
	public float _Trace_Party_StopDistance = 0;
	public float _Trace_Party_StartDistance = 0;
}
