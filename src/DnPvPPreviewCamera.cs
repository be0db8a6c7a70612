using UnityEngine;

/// <summary>
/// The camera that shows an actor from the front before a PvP round.
/// </summary>
public class DnPvPPreviewCamera : DnCamera
{
	public DnActor targetActor;

	private static readonly Vector3 FRONT_OFFSET = new Vector3( 0f, 1.2f, 3f );
	private static readonly Vector3 LOOK_OFFSET = new Vector3( 0f, 1f, 0f );

	protected override Vector3 GetEyePosition()
	{
		if( targetActor == null )
			return base.GetEyePosition();
		return targetActor.trans.position + targetActor.trans.rotation * FRONT_OFFSET;
	}

	protected override Vector3 GetLookAt()
	{
		if( targetActor == null )
			return base.GetLookAt();
		return targetActor.trans.position + LOOK_OFFSET;
	}
}
