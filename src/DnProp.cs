using UnityEngine;

/// <summary>
/// A prop of a dungeon (a crate, a trap, a door) that packets relayed by the server reach. A prop
/// that can be broken takes hits until its durability is gone, and then breaks: it is no longer
/// visible and leaves the dungeon.
/// </summary>
public class DnProp : MonoBehaviour, IDnNetMsg
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	[HideInInspector]
	public Transform trans;

	// Whether the prop is there to be seen and hit; a broken prop is not, and the block that holds
	// it leaves it off when it shows its props again.
	public bool isVisibleProp = true;

	// The hits the prop takes before it breaks.
	public int durability = 1;

	void Awake()
	{
		trans = transform;
		NetMsgOperator = new DnNetMsgOperator( this );
	}

	/// <summary>
	/// A hit on the prop. False when there is nothing to hit (the prop is broken or hidden).
	/// </summary>
	public bool OnDamage( MGHitObject.HitResult hitResult )
	{
		if( !isVisibleProp || !gameObject.activeInHierarchy )
			return false;

		--durability;
		if( durability <= 0 )
			Break();

		return true;
	}

	void Break()
	{
		isVisibleProp = false;
		gameObject.SetActive( false );
	}
}
