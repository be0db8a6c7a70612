/*
 * Single Visible flag, created for the "Visible" signal name.
 */
using UnityEngine;

public class VisibleSignal : ISignalStructure
{
	public bool Visible;
}
