/*
 * Material, lifetime, width and begin and end colors for a "LineTrail" signal.
 */
using UnityEngine;

public class LineTrailSignal : ISignalStructure
{
	public Material Material;
	public float LifeTime;
	public float Width;
	public Color BeginColor;
	public Color EndColor;
}
