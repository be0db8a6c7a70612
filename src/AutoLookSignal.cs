/*
 * Data for the "AutoLook" signal: trace angle, trace distance and force flag.
 */
using UnityEngine;

public class AutoLookSignal : ISignalStructure
{
	public float TraceAngle;
	public float TraceDistance;
	public bool Force;
}
