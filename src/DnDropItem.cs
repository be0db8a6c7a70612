using UnityEngine;

/// <summary>
/// An item that a monster or a prop drops in a dungeon, lying there to be taken.
/// </summary>
public class DnDropItem : MonoBehaviour
{
	[HideInInspector]
	public Transform trans;

	void Awake()
	{
		trans = transform;
	}
}
