/*
 * Like InputActionSignal minus ChangeAction, with the same 0.15 blend and zero frame and layer
 * defaults.
 */
using UnityEngine;

public class InputEquipDefaultSkillSignal : ISignalStructure
{
    public int Input;
    public int Trigger;
    public bool	LookDir = false;
    public float BlendLength = 0.15f;
    public int NextActionFrame = 0;
    public int UsingLayer	= 0;
    public string AppliedBoneName;
}
