/*
 * Has no fields; only its type identifies a "DisableShadow" signal.
 */
using UnityEngine;

public class DisableShadowSignal : ISignalStructure
{
}
