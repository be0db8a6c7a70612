/*
 * Settings for a "HitSphere" signal; SphereCount, Radius and Offset are separate fields, so
 * nothing here keeps both array lengths equal to the count.
 */
using UnityEngine;

public class HitSphereSignal : ISignalStructure
{
    public float DamageProb;
    public int SphereCount;
    public float[] Radius;
    public Vector3[] Offset;
    public string HitAction;
    public int PushPower = 0;
    public int DecelerationPower = 0;
    public int HitLookDirection = 0;
    public int SuperAmmorDamageType = 0;
    public float SuperAmmorDamage = 0;
    public bool NoAttack = false;
    public bool NoHitEffect = false;
    public bool CheckParty = true;
    public string ChangeMyAction;
}
