/*
 * Data for "CameraEffect_ZoomShot": zoom length, begin and end ratios and index, defaulting to
 * zero.
 */
using System;
using UnityEngine;

public class CameraEffect_ZoomShotSignal : ISignalStructure
{
    public float ZoomLength;
    public float BeginRatio = 0;
    public float EndRatio = 0;
    public int Index = 0;
}
