/*
 * Carries the single LockTime value of a "LockLook" signal.
 */
using UnityEngine;

public class LockLookSignal : ISignalStructure
{
    public float LockTime;
}
