/*
 * Holds the settings of a "CheckTarget" signal; unset fields keep defaults of a 4-unit max
 * distance, heights from -4 to 4, a 180 angle and a 0.25 blend.
 */
using UnityEngine;
using Table;

public class CheckTargetSignal : ISignalStructure
{
    public object ScriptName;
    public float MaxDistance = 4.0f;
    public float MinDistance = 0;
    public float MaxHeight = 4.0f;
    public float MinHeight = -4.0f;
    public float CenterAngle = 0;
    public float Angle = 180;
    public Vector3 Offset = Vector3.zero; 
    public string ChangeAction;
    public float BlendLength = 0.25f;
    public int NextActionFrame = 0;
    public bool ChangeDirection = false;
    public bool CheckProp = true;
    public bool CheckTargetOnce = false;
    public bool CheckParty = true;
}
