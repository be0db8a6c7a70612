using UnityEngine;

/// <summary>
/// One of the player's own characters: the one that the player's controllers can steer, and that
/// picks up what lies on the ground while it is the one the player plays. Its controllers are those of the scene's controller helper
/// (the first moves the character).
///
/// The one the player plays fights by itself only while the automatic battle is on
/// (AiBattleTask.autoBattle switches its AI); its AI then also goes for the gold and orbs that lie
/// within its search distance when it has no foe (the AI states AUTO_TAKE_ITEM and AUTO_TAKE_ORB).
/// Gold taken goes to the run's gold (ItemTask), an orb gives back the hit points of the dungeon's
/// orbs.
/// </summary>
public class DnLocalPlayerActor : DnPlayerActor
{
	// How near a drop must lie to be picked up.
	private const float PICKUP_DISTANCE = 1f;

	public Controller[] m_Controller = new Controller[1];

	private bool m_bAutoAI = true;

	protected override void Update()
	{
		if( m_Controller[0] == null && ControllerHelper.Instance != null )
			m_Controller[0] = ControllerHelper.Instance.MoveController;
		base.Update();
		if( s_LocalActor == this )
		{
			ProcessAutoBattle();
			ProcessPickUp( true );
		}
	}

	// The AI of the actor the player plays follows the automatic battle.
	private void ProcessAutoBattle()
	{
		MAAiReceiver kReceiver = GetComponent<MAAiReceiver>();
		if( kReceiver == null || !Task<AiBattleTask>.IsValid() )
			return;

		bool bAuto = Task<AiBattleTask>.Instance.autoBattle;
		if( bAuto != m_bAutoAI )
		{
			m_bAutoAI = bAuto;
			kReceiver.EnableAI( bAuto, 0f );
		}
		if( !bAuto || State.IsDie() )
			return;

		PlayMakerFSM fsm = GetComponentInChildren<PlayMakerFSM>();
		MAAiComponent ai = GetComponent<MAAiComponent>();
		if( fsm == null || ai == null || ( ai.target != null && !ai.target.State.IsDie() ) )
			return;
		string szState = fsm.ActiveStateName;
		if( szState != "Main" && szState != "Idle" && szState != "Stand" )
			return;

		THplayerai kTable = AITableData;
		float fSqrSearch = kTable != null ? kTable._Search_Distance * kTable._Search_Distance : 25f;
		DnDropItem kItem = Nearest( Object.FindObjectsOfType<DnDropItem>(), fSqrSearch );
		if( kItem != null )
		{
			fsm.Fsm.GetFsmObject( "dropItem" ).Value = kItem;
			fsm.SendEvent( "AUTO_TAKE_ITEM" );
			return;
		}
		DnOrb kOrb = Nearest( Object.FindObjectsOfType<DnOrb>(), fSqrSearch );
		if( kOrb != null )
		{
			fsm.Fsm.GetFsmObject( "dropOrb" ).Value = kOrb;
			fsm.SendEvent( "AUTO_TAKE_ORB" );
		}
	}

	private T Nearest<T>( T[] drops, float fSqrDistance ) where T : MonoBehaviour
	{
		T kNear = null;
		foreach( T kDrop in drops )
		{
			float fSqr = ( kDrop.transform.position - trans.position ).sqrMagnitude;
			if( fSqr > fSqrDistance )
				continue;
			fSqrDistance = fSqr;
			kNear = kDrop;
		}
		return kNear;
	}

	// Picks up the items and orbs that lie on the ground: with bOnlyNear those within reach,
	// otherwise all of them (when the dungeon ends).
	public void ProcessPickUp( bool bOnlyNear )
	{
		float fSqrDistance = PICKUP_DISTANCE * PICKUP_DISTANCE;
		foreach( DnDropItem kItem in Object.FindObjectsOfType<DnDropItem>() )
		{
			if( !bOnlyNear || ( kItem.trans.position - trans.position ).sqrMagnitude <= fSqrDistance )
			{
				kItem.gameObject.SetActive( false );
				if( Task<ItemTask>.IsValid() )
					Task<ItemTask>.Instance.mPlayerDungeonItemInfo.AddDropGold( kItem.gold );
			}
		}
		foreach( DnOrb kOrb in Object.FindObjectsOfType<DnOrb>() )
		{
			if( !bOnlyNear || ( kOrb.trans.position - trans.position ).sqrMagnitude <= fSqrDistance )
			{
				kOrb.gameObject.SetActive( false );
				if( !State.IsDie() )
					State.HP = Mathf.Min( State.HP + Singleton<DnRandomDungeon>.Instance.OrbValue, State.MaxHP );
			}
		}
	}
}
