/*
 * Carries one Resistance value for a "RotationSpeed" signal instance.
 */
using UnityEngine;

public class RotationSpeedSignal : ISignalStructure
{
    public float Resistance;
}
