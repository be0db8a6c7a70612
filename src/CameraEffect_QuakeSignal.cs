/*
 * Data for "CameraEffect_Quake"; ratios and Index default to zero unless set.
 */
using System;
using UnityEngine;

public class CameraEffect_QuakeSignal : ISignalStructure
{
	public int ShakeValue;
	public float Range;
	public float Rolloff;
	public float BeginRatio = 0;
	public float EndRatio = 0;
	public int Index = 0;
}
