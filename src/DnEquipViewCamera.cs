using UnityEngine;

/// <summary>
/// The camera that shows an actor from the front while its equipment is looked at;
/// onCameraActivated is called when the camera has come to its place.
/// </summary>
public class DnEquipViewCamera : DnCamera
{
	public DnActor targetActor;
	public event System.Action onCameraActivated;

	private static readonly Vector3 FRONT_OFFSET = new Vector3( 0f, 1.2f, 3.5f );
	private static readonly Vector3 LOOK_OFFSET = new Vector3( 0f, 0.9f, 0f );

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

	protected override void Arrive()
	{
		base.Arrive();
		if( onCameraActivated != null )
			onCameraActivated();
	}
}
