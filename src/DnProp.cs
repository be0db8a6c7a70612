using UnityEngine;

/// <summary>
/// A prop of a dungeon (a crate, a trap, a door) that packets relayed by the server reach.
/// </summary>
public class DnProp : MonoBehaviour, IDnNetMsg
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	[HideInInspector]
	public Transform trans;

	void Awake()
	{
		trans = transform;
		NetMsgOperator = new DnNetMsgOperator( this );
	}
}
