/*
 * Holds a "Hit" signal's settings; the range and angle fields have no initializers and start at
 * zero, as do the push, deceleration, look and SuperAmmor values, while CheckParty starts true.
 */
using UnityEngine;

public class HitSignal : ISignalStructure
{
    public float DamageProb;
    public float MaxDistance;
    public float MinDistance;
    public float MaxHeight;
    public float MinHeight;
    public float CenterAngle;
    public float Angle;
    public Vector3 Offset;
    public string HitAction;
    public int PushPower = 0;
    public int DecelerationPower = 0;
    public int HitLookDirection = 0;
    public int SuperAmmorDamageType = 0;
    public float SuperAmmorDamage = 0;
    public bool NoHitEffect = false;
    public bool CheckParty = true;
    public int HitCount = 0;
    public string ChangeMyAction;
}
