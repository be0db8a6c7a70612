using UnityEngine;

/// <summary>
/// An item that a monster or a prop drops in a dungeon, lying there to be taken: its gold goes to
/// the run's gold when it is taken (DnLocalPlayerActor.ProcessPickUp).
/// </summary>
public class DnDropItem : MonoBehaviour
{
	[HideInInspector]
	public Transform trans;

	public long gold;

	void Awake()
	{
		trans = transform;
	}
}
