using UnityEngine;

/// <summary>
/// A character or monster in the world. Actors are known by their unique ID, through which
/// packets relayed by the server reach them.
/// </summary>
public class DnActor : MonoBehaviour, IDnNetMsg
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public long UniqueID { get; private set; }

	[HideInInspector]
	public Transform trans;

	protected virtual void Awake()
	{
		trans = transform;
		NetMsgOperator = new DnNetMsgOperator( this );
	}

	protected virtual void OnDestroy()
	{
		if( UniqueID != 0 && CSmartList<DnActor>.FindFromUniqueID( UniqueID ) == this )
			CSmartList<DnActor>.Remove( UniqueID );
	}

	public void SetUniqueID( long nUniqueID )
	{
		if( UniqueID != 0 )
			CSmartList<DnActor>.Remove( UniqueID );
		UniqueID = nUniqueID;
		CSmartList<DnActor>.Add( nUniqueID, this );
	}

	// Whether the hit can land on this actor: an actor that is not shown in the world cannot be hit.
	public bool IsHittable( MGHitObject.HitResult hitResult, bool bIgnoreAttacker )
	{
		if( !gameObject.activeInHierarchy )
			return false;
		return bIgnoreAttacker || hitResult.Attacker != this;
	}
}
