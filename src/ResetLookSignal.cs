/*
 * Empty type that the factory returns for the "ResetLook" name.
 */
using UnityEngine;

public class ResetLookSignal : ISignalStructure
{
}
