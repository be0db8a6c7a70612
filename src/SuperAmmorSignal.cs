/*
 * Holds the ControlType and Value fields for a "SuperAmmor" signal.
 */
using UnityEngine;

public class SuperAmmorSignal : ISignalStructure
{
	public int ControlType;
	public float Value;
}
