using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of monsters in a dungeon room that packets relayed by the server reach. A troop of the
/// tutorial waits, off, until the tutorial's flow calls it by its tutorial ID.
/// </summary>
public class DnTroop : MonoBehaviour, IDnNetMsg
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	// The monsters of the troop.
	public List<DnMonsterActor> listMonster = new List<DnMonsterActor>();

	// The ID by which the tutorial's flow calls the troop (Tutorial_ActivateTroop); 0 for a troop
	// of no tutorial.
	public int tutorial_unique_id = 0;

	void Awake()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
	}
}
