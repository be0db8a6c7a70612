using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the AI of an actor (the PlayerBehave* actions of its state machine) works on: the actor
/// it fights (target, whose targetedList holds this actor meanwhile, until it falls), the prop it goes to break
/// (prop, at propPos), and whether the actor was hit since the AI last looked (onHit). MAAiReceiver,
/// beside it, switches the AI on and off.
/// </summary>
public class MAAiComponent : MonoBehaviour
{
	public bool onHit;
	public DnProp prop;
	public Vector3 propPos;

	private DnActor m_kActor;
	private DnActor m_kTarget;

	// A target that has fallen (or left the world) is let go.
	public DnActor target
	{
		get
		{
			if( m_kTarget != null && ( m_kTarget.State.IsDie() || !m_kTarget.gameObject.activeInHierarchy ) )
				target = null;
			return m_kTarget;
		}
		set
		{
			if( m_kTarget == value )
				return;
			if( m_kTarget != null )
				m_kTarget.targetedList.Remove( m_kActor );
			m_kTarget = value;
			if( m_kTarget != null && !m_kTarget.targetedList.Contains( m_kActor ) )
				m_kTarget.targetedList.Add( m_kActor );
		}
	}

	void Awake()
	{
		m_kActor = GetComponent<DnActor>();
	}

	// The nearest living actor of another team within fDistance (to its hit position); with
	// bSetTarget it becomes the target. Null when there is none.
	public DnActor GetNearTarget( float fDistance, bool bSetTarget )
	{
		if( m_kActor == null || m_kActor.State == null )
			return null;

		DnActor kNear = null;
		float fMin = fDistance * fDistance;
		foreach( DnActor actor in DnActor.ScanActor( m_kActor.trans.position, fDistance, false ) )
		{
			if( actor == m_kActor || actor.State == null || actor.State.IsDie() )
				continue;
			if( actor.State.Team == m_kActor.State.Team )
				continue;
			float fSqr = ( actor.HitPosition - m_kActor.trans.position ).sqrMagnitude;
			if( fSqr > fMin )
				continue;
			fMin = fSqr;
			kNear = actor;
		}
		if( bSetTarget && kNear != null )
			target = kNear;
		return kNear;
	}
}
