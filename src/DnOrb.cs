using UnityEngine;

/// <summary>
/// An orb that a monster drops (it gives back hit points or mana to the actor that takes it): the
/// hit points of its dungeon's row (THrandomdungeon._PropOrbDropValue).
/// </summary>
public class DnOrb : MonoBehaviour
{
	[HideInInspector]
	public Transform trans;

	void Awake()
	{
		trans = transform;
	}
}
