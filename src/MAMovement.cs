using UnityEngine;

/// <summary>
/// Moves an actor over the ground and turns it: toward a point it walks to (at its state's move
/// speed), toward a target it keeps facing, or toward a direction.
/// </summary>
public class MAMovement : MonoBehaviour
{
	private DnActor m_kActorCache;
	private bool m_bMove;
	private Vector3 m_vDestination;
	private Transform m_kLookTarget;
	private bool m_bKeepLook;
	private Vector3 m_vLookDirection;

	// The actor is added after this component, so it is looked up when first needed.
	private DnActor m_kActor
	{
		get
		{
			if( m_kActorCache == null )
				m_kActorCache = GetComponent<DnActor>();
			return m_kActorCache;
		}
	}

	public bool IsMove()
	{
		return m_bMove;
	}

	public void MoveTo( Vector3 vDestination )
	{
		m_vDestination = vDestination;
		m_bMove = true;
	}

	public void ResetMove()
	{
		m_bMove = false;
	}

	public void ResetLook()
	{
		m_kLookTarget = null;
		m_bKeepLook = false;
	}

	public void LookTarget( Transform kTarget )
	{
		m_kLookTarget = kTarget;
		m_bKeepLook = false;
		if( kTarget != null )
			Face( kTarget.position - transform.position );
	}

	public void Look( Vector2 vDirection, bool bKeep )
	{
		m_kLookTarget = null;
		m_vLookDirection = new Vector3( vDirection.x, 0f, vDirection.y );
		m_bKeepLook = bKeep;
		Face( m_vLookDirection );
	}

	private void Face( Vector3 vDirection )
	{
		vDirection.y = 0f;
		if( vDirection.sqrMagnitude > 0.0001f )
			transform.forward = vDirection.normalized;
	}

	void Update()
	{
		if( m_kLookTarget != null )
			Face( m_kLookTarget.position - transform.position );
		else if( m_bKeepLook )
			Face( m_vLookDirection );

		if( !m_bMove )
			return;

		DnActorState kState = m_kActor != null ? m_kActor.State : null;
		if( kState != null && !kState.Movable )
		{
			m_bMove = false;
			return;
		}

		Vector3 vTo = m_vDestination - transform.position;
		vTo.y = 0f;
		float fStep = ( kState != null ? kState.MoveSpeed : 0f ) * Time.deltaTime;
		if( vTo.magnitude <= fStep || fStep <= 0f && vTo.sqrMagnitude < 0.0001f )
		{
			transform.position = new Vector3( m_vDestination.x, transform.position.y, m_vDestination.z );
			m_bMove = false;
			// Arrived: a walking actor stands again.
			if( m_kActor != null && kState != null && kState.IsState( DnActorState.ActorState.Move ) )
				m_kActor.CmdStop( DnActor.DEFAULT_ACTION, 0, 2f, 0f, true );
			return;
		}
		if( m_kLookTarget == null && !m_bKeepLook )
			Face( vTo );
		transform.position += vTo.normalized * fStep;
	}
}
