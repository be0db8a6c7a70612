/*
 * Settings of an "InputAction" signal; BlendLength defaults to 0.15, frame and layer to 0, and
 * LookDir to false.
 */
using UnityEngine;

public class InputActionSignal : ISignalStructure
{
    public int Input;
    public int Trigger;
    public bool	LookDir = false;
    public string ChangeAction;
    public float BlendLength = 0.15f;
    public int NextActionFrame = 0;
    public int UsingLayer	= 0;
    public string AppliedBoneName;
}
