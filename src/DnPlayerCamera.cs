using UnityEngine;

/// <summary>
/// The camera that follows a player's actor (the actor it sits on, else the local actor) from
/// above and behind, whichever way the actor turns.
/// </summary>
public class DnPlayerCamera : DnCamera
{
	private Transform Target
	{
		get
		{
			DnActor kActor = GetComponent<DnActor>();
			if( kActor == null )
				kActor = DnActor.s_LocalActor;
			return kActor != null ? kActor.trans : transform;
		}
	}

	protected override Vector3 GetEyePosition()
	{
		return Target.position + cameraOffset;
	}

	protected override Vector3 GetLookAt()
	{
		return Target.position + lookAtOffset;
	}
}
