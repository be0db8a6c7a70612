/*
 * Empty marker type; the "Destroy" name alone makes the factory return it.
 */
using UnityEngine;

public class DestroySignal : ISignalStructure
{
}
