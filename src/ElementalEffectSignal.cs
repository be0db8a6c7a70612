/*
 * Same nine fields and defaults as GameObjectSignal, with Scale starting at Vector3.one and
 * DestroyByChangeAction false, but a separate type created for "ElementalEffect".
 */
using UnityEngine;

// GameObjectSignal과 로드하는 Prefeb로만 구분되는 Class
public class ElementalEffectSignal : ISignalStructure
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
