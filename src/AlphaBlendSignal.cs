/*
 * Carries the BeginAlpha and EndAlpha values of an "AlphaBlend" signal.
 */
using UnityEngine;

public class AlphaBlendSignal : ISignalStructure
{
	public float BeginAlpha;
	public float EndAlpha;
}
