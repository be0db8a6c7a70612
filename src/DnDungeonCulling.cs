/*
 * Caches every MeshRenderer in this object's hierarchy once, when the component wakes.
 */
using UnityEngine;

public class DnDungeonCulling : MonoBehaviour
{
    const int skipProcess = 20;

    static int skipProcessCnt = 0;

    MeshRenderer[] meshList;

    void Awake()
    {
        meshList = gameObject.GetComponentsInChildren<MeshRenderer>();
    }
}
