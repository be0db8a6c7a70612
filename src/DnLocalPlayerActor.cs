using UnityEngine;

/// <summary>
/// One of the player's own characters: the one that the player's controllers can steer, and that
/// picks up what lies on the ground while it is the one the player plays. Its controllers are those of the scene's controller helper
/// (the first moves the character).
/// </summary>
public class DnLocalPlayerActor : DnPlayerActor
{
	// How near a drop must lie to be picked up.
	private const float PICKUP_DISTANCE = 1f;

	public Controller[] m_Controller = new Controller[1];

	protected override void Update()
	{
		if( m_Controller[0] == null && ControllerHelper.Instance != null )
			m_Controller[0] = ControllerHelper.Instance.MoveController;
		base.Update();
		if( s_LocalActor == this )
			ProcessPickUp( true );
	}

	// Picks up the items and orbs that lie on the ground: with bOnlyNear those within reach,
	// otherwise all of them (when the dungeon ends).
	public void ProcessPickUp( bool bOnlyNear )
	{
		float fSqrDistance = PICKUP_DISTANCE * PICKUP_DISTANCE;
		foreach( DnDropItem kItem in Object.FindObjectsOfType<DnDropItem>() )
		{
			if( !bOnlyNear || ( kItem.trans.position - trans.position ).sqrMagnitude <= fSqrDistance )
				kItem.gameObject.SetActive( false );
		}
		foreach( DnOrb kOrb in Object.FindObjectsOfType<DnOrb>() )
		{
			if( !bOnlyNear || ( kOrb.trans.position - trans.position ).sqrMagnitude <= fSqrDistance )
				kOrb.gameObject.SetActive( false );
		}
	}
}
