using UnityEngine;

/// <summary>
/// A group of monsters in a dungeon room that packets relayed by the server reach.
/// </summary>
public class DnTroop : MonoBehaviour, IDnNetMsg
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	void Awake()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
	}
}
