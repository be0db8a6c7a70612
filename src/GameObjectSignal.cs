/*
 * Settings for a "GameObject" signal; Scale defaults to Vector3.one rather than zero, and
 * DestroyByChangeAction starts false.
 */
using UnityEngine.Serialization;
using UnityEngine;

public class GameObjectSignal : ISignalStructure
{
    public GameObject Name;
    public Vector3 Offset;
    public Vector3 Rotation;
    public Vector3 Scale = Vector3.one;
    public string ParentBone;
    public string ChangeAnimation;
    public bool DestroyByChangeAction = false;
    public string MaintenanceAction;
    public string MaintenanceMixedAction;
}
